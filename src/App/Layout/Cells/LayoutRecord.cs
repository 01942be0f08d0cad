/*
 * Holds an integer index, six item-state fields and seven bounds records in one mutable struct.
 * Because it is a value type, assignment copies all fourteen fields, so changing a field on a copy
 * leaves the original unchanged.
 */
using System;

namespace App.Layout.Cells
{
    internal struct LayoutRecord
    {
        public Int32 Index;
        public jMRWFvsxNLl0jYbmNH0.BoundsRecord Region;
        public qRgF4WPlN2NNakduGeU.ItemState Title;
        public qRgF4WPlN2NNakduGeU.ItemState Subtitle;
        public qRgF4WPlN2NNakduGeU.ItemState Summary;
        public qRgF4WPlN2NNakduGeU.ItemState Description;
        public qRgF4WPlN2NNakduGeU.ItemState Note;
        public qRgF4WPlN2NNakduGeU.ItemState Remark;
        /// <summary>
        /// The remaining six bounds records follow the item states, apart from Region, which comes
        /// before them.
        /// </summary>
        public jMRWFvsxNLl0jYbmNH0.BoundsRecord Origin;
        public jMRWFvsxNLl0jYbmNH0.BoundsRecord Destination;
        public jMRWFvsxNLl0jYbmNH0.BoundsRecord Pivot;
        public jMRWFvsxNLl0jYbmNH0.BoundsRecord Anchor;
        public jMRWFvsxNLl0jYbmNH0.BoundsRecord Extent;
        public jMRWFvsxNLl0jYbmNH0.BoundsRecord Margin;
    }
}
