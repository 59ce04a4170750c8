/*
 * The statistics report: StatisticBlock's figures and chart, and GenerateDocumentSatitic's three kinds of file.
 */
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Bluetooth_Manager_Reloaded.classes;
using iTextSharp.text.pdf;
using Xunit;

namespace Bluetooth_Manager_Reloaded.Tests
{
    public class ReportTests
    {
        [Theory]
        [InlineData( DocumentTypes.pdf )]
        [InlineData( DocumentTypes.rtf )]
        [InlineData( DocumentTypes.html )]
        public void GenerateDocumentSatitic_WritesTitleCountsAndPercentages( DocumentTypes type )
        {
            string file = Path.Combine( Application.StartupPath , "report." + type );
            DocumentGenerator.DocumentType = type;

            DocumentGenerator.GenerateDocumentSatitic( new StatisticBlock( "Spring offer" , 3 , 1 , GraphicModels.PieChart ) , file );

            // A PDF page's content holds its text as strings in parentheses, so the PDF
            // expectations keep them, and "(3)" can't match inside a larger number. RTF and HTML
            // are searched as plain text.
            string text = type == DocumentTypes.pdf
                ? Encoding.ASCII.GetString( new PdfReader( file ).GetPageContent( 1 ) )
                : File.ReadAllText( file );
            // 3 successes and 1 failure give a total of 4, with 75 and 25 per cent.
            foreach (string expected in new[] { "Spring offer" , "Legend" , "Successful" , "Failed and refused" , "Total" , "(3)" , "(1)" , "(4)" , "(75)" , "(25)" })
                Assert.Contains( type == DocumentTypes.pdf ? expected : expected.Trim( '(' , ')' ) , text );
        }

        [Fact]
        public void StatisticBlock_GivesWholePercentagesAndZeroForNoTransfers()
        {
            StatisticBlock block = new StatisticBlock( "t" , 2 , 1 , GraphicModels.Bars );
            // 2 of 3 is 66.67, rounded to 67, and 1 of 3 rounds to 33.
            Assert.Equal( new[] { 3 , 67 , 33 } , new[] { block.Total , block.SuccessfullPerc , block.FailedPerc } );

            StatisticBlock empty = new StatisticBlock( "t" , 0 , 0 , GraphicModels.PieChart );
            // No transfers give 0 everywhere rather than dividing by zero.
            Assert.Equal( new[] { 0 , 0 , 0 } , new[] { empty.Total , empty.SuccessfullPerc , empty.FailedPerc } );
        }

        [Fact]
        public void StatisticBlock_DrawsPieOrBarsInTheLegendsColours()
        {
            Bitmap pie = new StatisticBlock( "t" , 1 , 1 , GraphicModels.PieChart ).Graphic;
            // One and one give 180 degrees of red clockwise from the top, which is the right half.
            // (220,150) lies right of the centre at (150,150), and (80,150) lies left of it.
            Assert.Equal( Color.Red.ToArgb() , pie.GetPixel( 220 , 150 ).ToArgb() );
            Assert.Equal( Color.Blue.ToArgb() , pie.GetPixel( 80 , 150 ).ToArgb() );

            Bitmap bars = new StatisticBlock( "t" , 1 , 1 , GraphicModels.Bars ).Graphic;
            // Each bar is 140 of 280 pixels high, from y 150 to 289. x 57 is inside the red bar at
            // y 280 and above it at y 20, and the total bar, at x 210 to 284, reaches up to y 10.
            Assert.Equal( Color.Red.ToArgb() , bars.GetPixel( 57 , 280 ).ToArgb() );
            Assert.Equal( Color.White.ToArgb() , bars.GetPixel( 57 , 20 ).ToArgb() );
            Assert.Equal( Color.Blue.ToArgb() , bars.GetPixel( 152 , 280 ).ToArgb() );
            Assert.Equal( Color.Green.ToArgb() , bars.GetPixel( 247 , 20 ).ToArgb() );
        }
    }
}
