/*
 * Computes the drawing geometry of a histogram chart: one bar per bin, tick markers with labels on
 * both axes, and optional axis captions, each exposed through a property that raises
 * PropertyChanged when it is replaced. The constructor wraps every bin of a Histogram in a Bar,
 * and UpdateLayout then sizes and positions everything from one LayoutParams. Bars are laid out
 * first because the X markers read each bar's DistanceLeft. Bar sizes are written onto the
 * existing Bar objects and the marker lists are cleared and refilled in place, so Bars,
 * ScaleMarkersX and ScaleMarkersY raise no change event during a layout pass.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

namespace PMCubeExplorer.Commons.UI.Controls.Histogram
{
    public class HistogramLayout: INotifyPropertyChanged
    {
        #region private properties

        private List<Bar> _Bars;
        private List<ScaleMarker> _ScaleMarkersX;
        private List<ScaleMarker> _ScaleMarkersY;
        private AxisLabel _AxisLabelX;
        private AxisLabel _AxisLabelY;

        #endregion

        #region public properties

        public List<Bar> Bars
        {
            get { return _Bars; }
            set 
            { 
                _Bars = value;
                OnPropertyChanged("Bars");
            }
        }

        public List<ScaleMarker> ScaleMarkersX
        {
            get { return _ScaleMarkersX; }
            set
            {
                _ScaleMarkersX = value;
                OnPropertyChanged("ScaleMarkersX");
            }
        }

        public List<ScaleMarker> ScaleMarkersY
        {
            get { return _ScaleMarkersY; }
            set
            {
                _ScaleMarkersY = value;
                OnPropertyChanged("ScaleMarkersY");
            }
        }

        public AxisLabel AxisLabelX
        {
            get { return _AxisLabelX; }
            set
            {
                _AxisLabelX = value;
                OnPropertyChanged("AxisLabelX");
            }
        }

        public AxisLabel AxisLabelY
        {
            get { return _AxisLabelY; }
            set
            {
                _AxisLabelY = value;
                OnPropertyChanged("AxisLabelY");
            }
        }

        #endregion

        #region constructor

        /// <summary>
        /// Creates the lists before the public constructor adds bars to them; AxisLabelX and
        /// AxisLabelY stay null until UpdateLayout runs with the matching caption flag set.
        /// </summary>
        private HistogramLayout()
        {
            Bars = new List<Bar>();
            ScaleMarkersX = new List<ScaleMarker>();
            ScaleMarkersY = new List<ScaleMarker>();
        }

        /// <summary>
        /// Bars keep the histogram's enumeration order, and that order matters: X markers sample
        /// bars by index, and bins of no known bound type use their index as their left position.
        /// </summary>
        public HistogramLayout(Histogram histogram)
            :this()
        {
            foreach (IBin bin in histogram)
            {
                var bar = new Bar { Bin = bin};
                Bars.Add(bar);
            }
        }

        #endregion

        #region public methods

        /// <summary>
        /// A caption whose flag is off is not rebuilt, so a label made by an earlier call is left
        /// as it was.
        /// </summary>
        public void UpdateLayout(LayoutParams layoutParams)
        {
            LayoutBars(layoutParams);
            LayoutScaleMarkersX(layoutParams);
            LayoutScaleMarkersY(layoutParams);

            if(layoutParams.ShowAxisCaptionX)
                LayoutAxisLabelX(layoutParams);

            if(layoutParams.ShowAxisCaptionY)
                LayoutAxisLabelY(layoutParams);
        }

        #endregion

        #region private methods

        private void LayoutAxisLabelX(LayoutParams layoutParams)
        {
            AxisLabelX = new AxisLabel();
            AxisLabelX.Caption = layoutParams.AxisCaptionX;
            AxisLabelX.FromLeft = 0;
            // Centers the caption vertically in the bottom margin space left below the ticks and
            // their labels; for example, margin 60, marker 5, label height 15 and caption height
            // 10 give (60-5-15)/2-5 = 15.
            AxisLabelX.FromBottom = (layoutParams.CanvasMarginBottom - layoutParams.ScaleMarkerSize - layoutParams.ScaleMarkerLabelHeight) / 2 - layoutParams.AxisCaptionLabelHeight / 2;
        }

        private void LayoutAxisLabelY(LayoutParams layoutParams)
        {
            AxisLabelY = new AxisLabel();
            AxisLabelY.Caption = FormatAxisCaption(layoutParams, layoutParams.AxisCaptionY);
            // Centers the caption horizontally in the left margin space outside the Y ticks and
            // labels, offset by half of AxisCaptionLabelHeight.
            AxisLabelY.FromLeft = (layoutParams.CanvasMarginLeft - layoutParams.ScaleMarkerSize - layoutParams.ScaleMarkerLabelWidthY) / 2 - layoutParams.AxisCaptionLabelHeight / 2;
            AxisLabelY.FromBottom = 0;
        }

        private string FormatAxisCaption(LayoutParams layoutParams, string caption)
        {
            // For example, relative mode with caption "Density" gives "(Relative) Density".
            return string.Format("({0}) {1}",layoutParams.IsUseRelativeFrequency ? "Relative" : "Absolute", caption);
        }

        private void LayoutScaleMarkersY(LayoutParams layoutParams)
        {
            //clear all markers
            ScaleMarkersY.Clear();

            //calculate height of the chart area
            var chartHeight = (layoutParams.ChartHeight - layoutParams.CanvasMarginTop - layoutParams.CanvasMarginBottom) * layoutParams.ScaleFactorY;

            //calculate maximum value on a scale
            var maxHeight = Bars.Max(item => layoutParams.IsUseRelativeFrequency ? item.Bin.RelativeFrequencyDensity : item.Bin.AbsoluteFrequencyDensity);

            for (int i = 0; i < layoutParams.ScaleMarkersCountY; i++)
            {
                var marker = new ScaleMarker();

                // Markers are evenly spaced from the bottom to the top of the scaled chart area,
                // so the top marker lines up with the tallest bar, which LayoutBars scales with
                // the same ScaleFactorY; for example, 5 markers over 200 units sit at 0, 50, 100,
                // 150 and 200. A single marker sits at the bottom.
                var distanceBottom = layoutParams.ScaleMarkersCountY > 1 ? chartHeight / (layoutParams.ScaleMarkersCountY - 1) * i : 0;

                // Line positions are negative offsets from the bottom, while LabelFromBottom below
                // is positive.
                marker.PositionY1 = -distanceBottom - layoutParams.CanvasMarginBottom;
                marker.PositionY2 = -distanceBottom - layoutParams.CanvasMarginBottom;
                marker.PositionX1 = layoutParams.CanvasMarginLeft;
                // The tick reaches ScaleMarkerSize to the left of the plot's left edge.
                marker.PositionX2 = -layoutParams.ScaleMarkerSize + layoutParams.CanvasMarginLeft;

                var t = layoutParams.ScaleMarkersCountY > 1 ? maxHeight / (layoutParams.ScaleMarkersCountY - 1) * i : 0;
                // Values use two decimals when the scale maximum is at least 1, otherwise
                // scientific notation; for example, 2.5 gives "2.50" and 0.0125 gives "1.25E-2".
                marker.Label = (maxHeight >= 1 ? t.ToString("0.00",CultureInfo.InvariantCulture) : t.ToString("0.##E+0",CultureInfo.InvariantCulture));
                marker.LabelFromLeft = layoutParams.CanvasMarginLeft - layoutParams.ScaleMarkerLabelWidthY - layoutParams.ScaleMarkerSize;
                marker.LabelFromBottom = distanceBottom + layoutParams.CanvasMarginBottom - layoutParams.ScaleMarkerLabelHeight * 0.5;

                ScaleMarkersY.Add(marker);
            }
        }

        private void LayoutScaleMarkersX(LayoutParams layoutParams)
        {
            //clear all markers
            ScaleMarkersX.Clear();

            // n is the number of bars between markers; for example, 20 bars and 5 markers give n =
            // 4, so markers fall on bars 0, 4, 8, 12 and 16. With 3 bars and 10 markers, n rounds
            // down to 0 and is raised to 1.
            int n = layoutParams.ScaleMarkersCountX > 1 ? (Bars.Count / (layoutParams.ScaleMarkersCountX - 1)) : 0;

            //make sure minimum interval is 1
            n = n < 1 ? 1 : n;

            // Limits the markers to one per bar edge plus a closing one; an index past the last
            // bar places the marker at the right edge, labelled with the last bin's upper bound.
            for (int i = 0; i < Math.Min(layoutParams.ScaleMarkersCountX, Bars.Count + 1); i++)
            {
                var marker = new ScaleMarker();

                marker.PositionX1 = i * n < Bars.Count ? Bars[i*n].DistanceLeft : layoutParams.ChartWidth - layoutParams.CanvasMarginRight;
                marker.PositionX2 = i * n < Bars.Count ? Bars[i * n].DistanceLeft : layoutParams.ChartWidth - layoutParams.CanvasMarginRight;
                marker.PositionY1 = -layoutParams.CanvasMarginBottom;
                marker.PositionY2 = layoutParams.ScaleMarkerSize - layoutParams.CanvasMarginBottom;

                // The label kind is picked by testing for int bins first, then double, then
                // TimeSpan, with the bin's own Label as the fallback.
                if (Bars.Any(item => item.Bin is NumericalBin<int>))
                    marker.Label = i * n < Bars.Count ? ((Bars[i * n].Bin as NumericalBin<int>).LowerBound.ToString()) : (Bars.Last().Bin as NumericalBin<int>).UpperBound.ToString();
                else if (Bars.Any(item => item.Bin is NumericalBin<double>))
                    marker.Label = i * n < Bars.Count ? ((Bars[i * n].Bin as NumericalBin<double>).LowerBound.ToString()) : (Bars.Last().Bin as NumericalBin<double>).UpperBound.ToString();
                else if (Bars.Any(item => item.Bin is TimeSpanBin))
                    marker.Label = i * n < Bars.Count ? ((Bars[i * n].Bin as TimeSpanBin).LowerBound.ToString()) : (Bars.Last().Bin as TimeSpanBin).UpperBound.ToString();
                else
                    marker.Label = i * n < Bars.Count ? Bars[i * n].Bin.Label : Bars.Last().Bin.Label;

                // Centers the label under its tick.
                marker.LabelFromLeft = marker.PositionX1 - 0.5 * layoutParams.ScaleMarkerLabelWidthX;
                marker.LabelFromBottom = layoutParams.CanvasMarginBottom - layoutParams.ScaleMarkerLabelHeight - layoutParams.ScaleMarkerSize;
                ScaleMarkersX.Add(marker);
            }
        }

        private void LayoutBars(LayoutParams layoutParams)
        {
            // Widths and left offsets are both mapped from data units to the drawable width
            // through sumWidth; for example, bins [0,10) and [10,30) over 300 units get widths 100
            // and 200 and left offsets 0 and 100 past the left margin.
            var sumWidth = Bars.Sum(item => item.Bin.Width);

            var yMax = MaxBinHeight(layoutParams);

            var xMin = 0d;

            // xMin is the smallest lower bound, so the first bin starts at the left margin; this
            // check tests double before int, the reverse of the marker labels.
            if (Bars.Any(item => item.Bin is NumericalBin<double>))
                xMin = Bars.Min(item => (item.Bin as NumericalBin<double>).LowerBound);
            else if (Bars.Any(item => item.Bin is NumericalBin<int>))
                xMin = Bars.Min(item => (item.Bin as NumericalBin<int>).LowerBound);
            else if (Bars.Any(item => item.Bin is TimeSpanBin))
                xMin = Bars.Min(item => (item.Bin as TimeSpanBin).LowerBound.TotalSeconds);

            for (int i = 0; i < Bars.Count; i++)
            {
                Bars[i].Width = Bars[i].Bin.Width / sumWidth * (layoutParams.ChartWidth - layoutParams.CanvasMarginLeft - layoutParams.CanvasMarginRight);

                var height = layoutParams.IsUseRelativeFrequency ? Bars[i].Bin.RelativeFrequencyDensity : Bars[i].Bin.AbsoluteFrequencyDensity;

                // Normalizing by yMax makes the tallest bar fill the chart height between the
                // margins, times ScaleFactorY.
                Bars[i].Height = height / yMax * (layoutParams.ChartHeight - layoutParams.CanvasMarginTop - layoutParams.CanvasMarginBottom) * layoutParams.ScaleFactorY;

                var left = 0d;

                if (Bars[i].Bin is NumericalBin<int>)
                    left = (Bars[i].Bin as NumericalBin<int>).LowerBound;
                else if (Bars[i].Bin is NumericalBin<double>)
                    left = (Bars[i].Bin as NumericalBin<double>).LowerBound;
                else if (Bars[i].Bin is TimeSpanBin)
                    left = (Bars[i].Bin as TimeSpanBin).LowerBound.TotalSeconds;
                else
                    left = i;

                Bars[i].DistanceLeft = (left - xMin) / sumWidth * (layoutParams.ChartWidth - layoutParams.CanvasMarginLeft - layoutParams.CanvasMarginRight) + layoutParams.CanvasMarginLeft;
            }
        }

        /// <summary>
        /// Repeats the maximum taken in LayoutScaleMarkersY. Enumerable.Max throws
        /// InvalidOperationException when Bars is empty, so a histogram with no bins cannot be laid
        /// out.
        /// </summary>
        private double MaxBinHeight(LayoutParams layoutParams)
        {
            if (!layoutParams.IsUseRelativeFrequency)
                return Bars.Max(item => item.Bin.AbsoluteFrequencyDensity);
            else
                return Bars.Max(item => item.Bin.RelativeFrequencyDensity);
        }

        #endregion

        #region INotifyPropertyChanged methods

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            // Copying the delegate first means the null check and the call use the same handler,
            // even if a subscriber is removed in between.
            var handler = PropertyChanged;

            if (handler != null)
                handler(this, new PropertyChangedEventArgs(name));
        }

        #endregion
    }
}
