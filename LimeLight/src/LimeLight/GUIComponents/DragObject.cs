/*
 * Carries the drag source plus two untyped lists of the dragged items and their tags.
 */
using System.Collections;

namespace LimeLight.GUIComponents
{
    public class DragObject
    {
        public object Sender;
        public ArrayList ListItems = new ArrayList();
        public ArrayList Tags = new ArrayList();
        public DragObject(object sender)
        {
            Sender = sender;
        }
    }
}
