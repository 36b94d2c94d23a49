using System.Collections.Generic;

namespace VisualEditor
{
    /// <summary>
    /// The drawing: its shapes in the order they are drawn, so the last one is on top.
    /// </summary>
    public class VisualEditorDoc
    {
        private List<VisualObject> items = new List<VisualObject>();

        public List<VisualObject> Items
        {
            get { return items; }
        }
    }
}
