/*
 * Stores objects under 2-D points in a binary search tree keyed by the point's text form, so
 * several objects can share one point. Insert and Search walk the tree the same way: each turns
 * the point into an "X|Y" string with getPointString and compares it with String.Compare against
 * each node's key. Equal keys meet at one node. Search returns that node's data list, or a fresh
 * empty list when no matching key exists. Nothing rebalances the tree, so its depth depends on
 * insertion order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Math3
{
    public class classPointTree
    {
        /// <summary>
        /// One tree node holding its point, its two children, and every object inserted under the
        /// same key, in insertion order.
        /// </summary>
        public class classPointTreeElement
        {
            public PointF ptf;
            public classPointTreeElement left = null;
            public classPointTreeElement right = null;
            public classPointTreeElement YTreeRoot = null;
            public List<object> lstData = new List<object>();

            public classPointTreeElement(PointF _ptf, ref object obj)
            {
                ptf = _ptf;
                lstData.Add(obj);
            }
        }

        private classPointTreeElement cRoot = null;


        /// <summary>
        /// The first insert creates the root. Later inserts go right for larger keys and left for
        /// smaller ones until an empty child slot takes a new node. A key already present appends
        /// data to that node's list, so duplicates lengthen the list, not the tree.
        /// </summary>
        public void Insert(PointF ptf, ref object data)
        {
            if (cRoot == null)
            {
                cRoot = new classPointTreeElement(ptf, ref data);
            }
            else
            {
                classPointTreeElement ptrCurrent = cRoot;
                string strInput = getPointString(ptf);


                while (true)
                {
                    string strComparator = getPointString(ptrCurrent.ptf);
                    // String.Compare orders keys as text under the current culture, not by numeric
                    // value, so "10|0" can sort before "9|0". Search uses the same comparison, so
                    // lookups still reach the node where Insert put the key.
                    int intCompare = String.Compare(strInput, strComparator);

                    if (intCompare > 0)
                    {
                        if (ptrCurrent.right != null)
                        {
                            // Have to go deeper...
                            ptrCurrent = ptrCurrent.right;
                        }
                        else
                        {
                            ptrCurrent.right = new classPointTreeElement(ptf, ref data);
                            break;
                        }
                    }
                    else if (intCompare < 0)
                    {
                        if (ptrCurrent.left != null)
                        {
                            // have to go hunting...
                            ptrCurrent = ptrCurrent.left;
                        }
                        else
                        {
                            ptrCurrent.left = new classPointTreeElement(ptf, ref data);
                            break;
                        }
                    }
                    else
                    {
                        // lucky... its a match!  Add into the data list...
                        ptrCurrent.lstData.Add(data);
                        break;
                    }
                }
            }
        }


        private string getPointString(PointF ptf)
        {
            // The key uses the current culture's number format; point (3, 12) gives "3|12". The
            // bar is in no number, so (1.5, 2) and (1, 5.2) keep keys of their own. Keys inserted
            // under one culture can be missed when searched under another.
            return ptf.X.ToString() + "|" + ptf.Y.ToString();
        }


        /// <summary>
        /// Whole-number coordinates become floats, so Point (3, 12) builds the same key "3|12" as
        /// PointF (3, 12).
        /// </summary>
        public List<object> Search(Point pt)
        {
            PointF ptf = new PointF(pt.X, pt.Y);
            return Search(ptf);
        }


        public List<object> Search(PointF ptf)
        {
            if (cRoot == null)
            {
                return new List<object>();
            }
            else
            {
                classPointTreeElement thisNode = cRoot;
                string strInput = getPointString(ptf);

                while (true)
                {
                    string strComparator = getPointString(thisNode.ptf);
                    int intCompare = String.Compare(strInput, strComparator);

                    if (intCompare > 0)
                    {
                        if (thisNode.right != null)
                            thisNode = thisNode.right;
                        else
                            return new List<object>();
                    }
                    else if (intCompare < 0)
                    {
                        if (thisNode.left != null)
                            thisNode = thisNode.left;
                        else
                            return new List<object>();
                    }
                    else
                    {
                        // The node's own list is returned, so items a caller adds to it or removes
                        // from it change what later searches at this point return.
                        return thisNode.lstData;
                    }
                }
            }

        }
    }
}
