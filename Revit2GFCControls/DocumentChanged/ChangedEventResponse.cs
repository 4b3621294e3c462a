/*
 * Wraps a batch of changed element ids in an object whose Run step handles them. The base class
 * only stores the ids and does nothing on Run, while AddResponse passes the stored ids to the
 * first RevitData of the current model.
 */
using System.Collections.Generic;
using System.Windows.Forms;

using Autodesk.Revit;
using Autodesk.Revit.DB.Events;

using Revit2GFCModel;
using Autodesk.Revit.DB;

namespace Revit2GFCControls.DocumentChanged
{
    public class ChangedEventResponse
    {
        protected List<ElementId> _elementIds = new List<ElementId>();

        /// <summary>
        /// The incoming sequence is enumerated once and its ids are appended to the list here.
        /// </summary>
        public ChangedEventResponse(IEnumerable<ElementId> ids)
        {
            _elementIds.AddRange(ids);
        }

        /// <summary>
        /// Returns the live list rather than a copy, so a caller that edits it changes what Run
        /// later processes.
        /// </summary>
        public List<ElementId> ElementIds
        {
            get
            {
                return _elementIds;
            }
        }

        public virtual void Run()
        {

        }
    }

    class AddResponse : ChangedEventResponse
    {    
        public AddResponse(IEnumerable<ElementId> ids) : base(ids) { }

        public override void Run()
        {
            // Only the first entry of the data collection receives the added ids.
            RevitData revitData = RevitModel.Current().RevitDataCollection[0];
            revitData.AddEvent(_elementIds);
        }
    }
}
