using System.Drawing;

namespace SPObjects
{
    /// <summary>
    /// The kind of element an entry of the container stands for.
    /// </summary>
    public enum enuSweepPrune_ObjectType
    {
        Button,
        numericUpDown,
        getSize
    }

    /// <summary>
    /// An element's entry in its SPContainer: its type, the element itself and its rectangle,
    /// which the container's sweep and prune tests the mouse against.
    /// </summary>
    public class classSweepAndPrune_Element
    {
        public enuSweepPrune_ObjectType eSP_ObjectType;
        public object obj;

        public Rectangle rec
        {
            get { return ((classSPElement)obj).rec; }
        }

        public classSweepAndPrune_Element(enuSweepPrune_ObjectType eSP_ObjectType, object obj)
        {
            this.eSP_ObjectType = eSP_ObjectType;
            this.obj = obj;
        }
    }
}
