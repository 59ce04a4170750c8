/*
 * The statistics of one campaign, or of all, that DocumentGenerator writes: the counts, their
 * percentages, the legend's labels and a chart drawn in the legend's colours.
 */
using System;
using System.Drawing;
using Bluetooth_Manager_Reloaded.classes;

namespace Bluetooth_Manager_Reloaded
{
    public class StatisticBlock
    {
        public string Title { get; private set; }
        public int Successfull { get; private set; }
        /// <summary>
        /// Holds failed and refused transfers together, as the constructor's parameter says.
        /// </summary>
        public int Failed { get; private set; }
        public Bitmap Graphic { get; private set; }

        public string ValueText { get; set; } = "Value";
        public string SuccessfullText { get; set; } = "Successful";
        public string FailedAndRefusedText { get; set; } = "Failed and refused";
        public string TotalText { get; set; } = "Total";
        public string LegendaTitle { get; set; } = "Legend";

        public int Total
        {
            get { return Successfull + Failed; }
        }

        /// <summary>
        /// Gives whole per cents, rounded: 2 of 3 is 66.67, so 67, and 1 of 3 is 33. With no
        /// transfers both are 0.
        /// </summary>
        public int SuccessfullPerc
        {
            get { return Percent( Successfull ); }
        }

        public int FailedPerc
        {
            get { return Percent( Failed ); }
        }

        public StatisticBlock( string title , int successfull , int failedAndRefused , GraphicModels model )
        {
            Title = title;
            Successfull = successfull;
            Failed = failedAndRefused;
            Graphic = new Bitmap( 300 , 300 );
            using (Graphics g = Graphics.FromImage( Graphic ))
            {
                g.Clear( Color.White );
                // With nothing sent the image stays white, and the angle and bar heights below are
                // never divided by zero.
                if (Total == 0)
                    return;
                if (model == GraphicModels.PieChart)
                {
                    // GDI+ measures angles clockwise from three o'clock, so -90 starts at the top.
                    // For example, 3 successes and 1 failure give 270 degrees of red, then 90 of
                    // blue.
                    float angle = 360f * Successfull / Total;
                    g.FillPie( Brushes.Red , 10 , 10 , 280 , 280 , -90 , angle );
                    g.FillPie( Brushes.Blue , 10 , 10 , 280 , 280 , -90 + angle , 360 - angle );
                }
                else
                {
                    DrawBar( g , Brushes.Red , 0 , Successfull );
                    DrawBar( g , Brushes.Blue , 1 , Failed );
                    // The third bar is always the full 280 pixels.
                    DrawBar( g , Brushes.Green , 2 , Total );
                }
            }
        }

        private void DrawBar( Graphics g , Brush brush , int position , int value )
        {
            // Uses integer division: 1 of 2 gives 140, so the bar runs from y 150 to the baseline
            // at 290. The bars sit at x 20, 115 and 210, each 75 wide.
            int height = 280 * value / Total;
            g.FillRectangle( brush , 20 + position * 95 , 290 - height , 75 , height );
        }

        private int Percent( int value )
        {
            return Total == 0 ? 0 : (int)Math.Round( 100.0 * value / Total );
        }
    }
}
