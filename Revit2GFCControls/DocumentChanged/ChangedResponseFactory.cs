/*
 * Collects the responses for one DocumentChanged event and runs them against the model data. Each
 * response subclass holds a set of element ids and applies them to the first RevitData entry. The
 * factory stores them in creation order, and Run executes them between an upload and a page
 * refresh.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Events;
using Revit2GFCControls.ElementVisibility;

namespace Revit2GFCControls.DocumentChanged
{
    public class ChangedResponseFactory
    {
        /// <summary>
        /// Filled by CreateResponse in call order; Run replays them in that same order.
        /// </summary>
        List<ChangedEventResponse> responses = new List<ChangedEventResponse>();
       /// <summary>
       /// A change type with no matching case gives null and is not stored, so callers get null
       /// back.
       /// </summary>
       public ChangedEventResponse CreateResponse(DocumentChangedType type, IEnumerable<ElementId> ids)
        {
            ChangedEventResponse response = null;
            switch (type)
            {
                case DocumentChangedType.Add :
                    response = new AddResponse(ids);
                    break;
                case DocumentChangedType.Delete:
                    response = new DeleteResponse(ids);
                    break;
                case DocumentChangedType.NameChanged:
                    response = new NameChangedResponse(ids);
                    break;
                case DocumentChangedType.PropertyChanged:
                    response = new PropertyChangedResponse(ids);
                    break;
                case DocumentChangedType.Undo:
                    response = new UndoResponse(ids);
                    break;
            }
            if (response != null)
                responses.Add(response);
            return response;
        }

        public void Run()
        {
            // Visibility data is uploaded with false before any response changes the model; Update
            // is called only if at least one response was queued.
            ElementVisibilityPage.Current().UpLoad(false);
            foreach (ChangedEventResponse response in responses)
            {
                response.Run();
            }
            if(responses.Count> 0 )
                ElementVisibilityPage.Current().Update();
        }
    }

    class DeleteResponse : ChangedEventResponse
    {
        public DeleteResponse(IEnumerable<ElementId> ids) : base(ids)
        {
        }

        public override void Run()
        {
            // Each response acts on RevitDataCollection[0], so at least one data set must exist.
            var data = Revit2GFCModel.RevitModel.Current().RevitDataCollection[0];
            data.DeleteEvent(_elementIds);
        }
    }

    class NameChangedResponse : ChangedEventResponse
    {
        public NameChangedResponse(IEnumerable<ElementId> ids) : base(ids)
        {
        }

        public override void Run()
        {
            var data = Revit2GFCModel.RevitModel.Current().RevitDataCollection[0];
            data.NameChangedEvent(_elementIds);
        }
    }

    class PropertyChangedResponse : ChangedEventResponse
    {
        public PropertyChangedResponse(IEnumerable<ElementId> ids) : base(ids)
        {
        }

        public override void Run()
        {
            var data = Revit2GFCModel.RevitModel.Current().RevitDataCollection[0];
            data.PropertyChangedEvent(_elementIds);
            // Updates both the data tables and VData, the latter using the current document.
            data.VData.PropertyChangedEvent(_elementIds, Revit2GFCModel.RevitModel.Current().CurDocument);
        }
    }

    class UndoResponse : ChangedEventResponse
    {
        public UndoResponse(IEnumerable<ElementId> ids) : base(ids)
        {
        }

        public override void Run()
        {
           
        }
    }

}
