/*
 * Holds an integer id, one bounds record and six item-state fields in one struct. It uses the same
 * field types as the layout record but has fewer fields.
 */
using System;

namespace App.Layout.Records
{
    internal struct ItemMetrics
    {
        public Int32 Id;
        public jMRWFvsxNLl0jYbmNH0.BoundsRecord Bounds;
        public qRgF4WPlN2NNakduGeU.ItemState Leading;
        public qRgF4WPlN2NNakduGeU.ItemState Trailing;
        public qRgF4WPlN2NNakduGeU.ItemState Top;
        public qRgF4WPlN2NNakduGeU.ItemState Bottom;
        public qRgF4WPlN2NNakduGeU.ItemState Start;
        public qRgF4WPlN2NNakduGeU.ItemState End;
    }
}
