// Part of the stand-in for the host's API (Autodesk Revit).
namespace Autodesk.Revit.UI
{
    /// <summary>A request to run a handler when the host is idle; the stand-in's host is idle whenever an add-in raises it.</summary>
    public class ExternalEvent
    {
        private readonly IExternalEventHandler handler;

        private ExternalEvent(IExternalEventHandler handler)
        {
            this.handler = handler;
        }

        public static ExternalEvent Create(IExternalEventHandler handler)
        {
            return new ExternalEvent(handler);
        }

        public ExternalEventRequest Raise()
        {
            handler.Execute(new UIApplication(Autodesk.Revit.ApplicationServices.Application.Current));
            return ExternalEventRequest.Accepted;
        }
    }
}
