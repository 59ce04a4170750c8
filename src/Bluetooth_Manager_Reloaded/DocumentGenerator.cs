/*
 * Builds a report file with iTextSharp from a StatisticBlock. The report holds a title, the chart
 * image, a legend title, and a four-column table of successful, failed-and-refused and total
 * counts, each row with a colour marker. All state is static and shared: the current Document in
 * doc, the output format in DocumentType, and three fonts. Calls therefore have to run in the
 * order CreateDocument, the Add methods, then CloseDocument, and two reports built at the same
 * time would write into the same document.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using iTextSharp.text.html;
using iTextSharp.text.rtf;
using System.IO;
namespace Bluetooth_Manager_Reloaded
{
    /// <summary>
    /// The output formats CreateDocument can bind a writer for. Any other value falls back to PDF.
    /// </summary>
    public enum DocumentTypes
    {
        pdf,rtf,html
    }
    public static class DocumentGenerator
    {
        public static Font font_title = FontFactory.GetFont( "Times-Roman", 32, Font.ITALIC );
        public static Font font_header = FontFactory.GetFont( "Times-Roman", 18);
        public static Font font_cell = FontFactory.GetFont( "Times-Roman", 14 );


        /// <summary>
        /// Replaced by CreateDocument and CleanDocument. The Add methods write into whichever
        /// instance is current, so anything added before CreateDocument ends up in a document that
        /// is thrown away.
        /// </summary>
        public static Document doc = new Document();
        /// <summary>
        /// Read only inside CreateDocument, so it has to be set before that call to take effect.
        /// </summary>
        public static DocumentTypes DocumentType = DocumentTypes.pdf;

        public static void AddTitle( string text )
        {
            Paragraph p=new Paragraph( text, font_title );
            p.Alignment=Element.ALIGN_CENTER;
            doc.Add( p );
        }

        public static void AddImage( Image image )
        {
            doc.Add( image );
        }

        public static void CleanDocument()
        {
            doc = new Document();
        }

        /// <summary>
        /// Converts the chart to BMP bytes and then disposes statistic.Graphic, so the chart cannot
        /// be used after this call. The whole table is built before the document is created, and
        /// CloseDocument at the end finishes the file.
        /// </summary>
        public static void GenerateDocumentSatitic( StatisticBlock statistic , string filename)
        {
            Image img = iTextSharp.text.Image.GetInstance(GetBytes(statistic.Graphic, System.Drawing.Imaging.ImageFormat.Bmp));
            statistic.Graphic.Dispose();
            img.ScalePercent( 80.0f );
            img.Alignment = Element.ALIGN_CENTER;
            Table table = new Table(4);
            table.Padding = 2;
            table.BorderWidth = 0.1f;
            // Widths are relative: 4 parts for the marker and 32 each for label, value and
            // percent, so the marker takes 4 of 100 parts of the table width.
            table.Widths = new float[] {4, 32, 32, 32};

            System.Drawing.Bitmap redBitmap=new System.Drawing.Bitmap(10,10);
            System.Drawing.Bitmap blueBitmap=new System.Drawing.Bitmap(10,10);
            System.Drawing.Bitmap greenBitmap=new System.Drawing.Bitmap(10,10);

            System.Drawing.Graphics redGraphics=System.Drawing.Graphics.FromImage(redBitmap);
            System.Drawing.Graphics blueGraphics=System.Drawing.Graphics.FromImage(blueBitmap);
            System.Drawing.Graphics greenGraphics=System.Drawing.Graphics.FromImage(greenBitmap);
            // The 12 by 12 rectangle is larger than the 10 by 10 bitmap and is clipped, so every
            // pixel gets the colour.
            redGraphics.FillRectangle(System.Drawing.Brushes.Red,new System.Drawing.Rectangle(0,0,12,12));
            blueGraphics.FillRectangle(System.Drawing.Brushes.Blue, new System.Drawing.Rectangle(0, 0, 12, 12));
            greenGraphics.FillRectangle(System.Drawing.Brushes.Green, new System.Drawing.Rectangle(0, 0, 12, 12));

            iTextSharp.text.Image redImage = iTextSharp.text.Image.GetInstance(GetBytes(redBitmap, System.Drawing.Imaging.ImageFormat.Bmp));
            iTextSharp.text.Image blueImage = iTextSharp.text.Image.GetInstance(GetBytes(blueBitmap, System.Drawing.Imaging.ImageFormat.Bmp));
            iTextSharp.text.Image greenImage = iTextSharp.text.Image.GetInstance(GetBytes(greenBitmap, System.Drawing.Imaging.ImageFormat.Bmp));
            redGraphics.Dispose();
            blueGraphics.Dispose();
            greenGraphics.Dispose();
            redBitmap.Dispose();
            blueBitmap.Dispose();
            greenBitmap.Dispose();

            // The -6 vertical offset of each Chunk shifts its marker image relative to the text
            // line of its cell.
            Cell imageCell_red = new Cell(new Chunk(redImage, 0, -6));
            Cell imageCell_blue = new Cell(new Chunk(blueImage, 0, -6));
            Cell imageCell_green = new Cell(new Chunk(greenImage, 0, -6));

            Cell valueHeader = new Cell(new Phrase(statistic.ValueText));
            Cell percentHeader = new Cell(new Phrase("%"));

            // The two header cells are placed at row 0, columns 2 and 3, above the value and
            // percent columns. Columns 0 and 1 of that row stay empty.
            table.AddCell(valueHeader, 0, 2);
            table.AddCell(percentHeader, 0, 3);

            table.AddCell(imageCell_red);
            table.AddCell(new Phrase(statistic.SuccessfullText, font_cell));
            table.AddCell(new Phrase(statistic.Successfull.ToString(), font_cell));
            table.AddCell(new Phrase(statistic.SuccessfullPerc.ToString(), font_cell));
            

            table.AddCell(imageCell_blue);
            table.AddCell(new Phrase(statistic.FailedAndRefusedText, font_cell));
            table.AddCell(new Phrase(statistic.Failed.ToString(), font_cell));
            table.AddCell(new Phrase(statistic.FailedPerc.ToString(), font_cell));

            table.AddCell(imageCell_green);
            table.AddCell(new Phrase(statistic.TotalText, font_cell));
            table.AddCell(new Phrase(statistic.Total.ToString(), font_cell));
            table.AddCell(new Phrase("100%", font_cell));
            

            CreateDocument( filename );
            AddTitle( statistic.Title );
            AddImage( img );
            AddTitle( statistic.LegendaTitle );
            AddTable( table );
            CloseDocument();
        }

        private static byte[] GetBytes( System.Drawing.Image image, System.Drawing.Imaging.ImageFormat format )
        {
            MemoryStream stream = new MemoryStream();
            image.Save( stream, format );
            return stream.ToArray();
        }

        private static void AddTable( Table table )
        {
            doc.Add(table);
        }

        public static void CloseDocument()
        {
            doc.Close();
        }

        /// <summary>
        /// Starts a fresh Document, binds the writer chosen by DocumentType to a new file stream,
        /// and opens the document. FileMode.Create overwrites an existing file, and the writer has
        /// to be attached before Open for the content to reach the file.
        /// </summary>
        public static void CreateDocument(string filename)
        {
            doc = new Document( );
            
            switch (DocumentType)
            {
                case DocumentTypes.html:
                    HtmlWriter.GetInstance( doc , new FileStream( filename , FileMode.Create ) );
                    break;
                case DocumentTypes.rtf:
                    RtfWriter2.GetInstance( doc , new FileStream( filename , FileMode.Create ) );
                    break;
                case DocumentTypes.pdf:
                    PdfWriter.GetInstance( doc , new FileStream( filename , FileMode.Create ) );
                    break;
                default:
                    PdfWriter.GetInstance( doc , new FileStream( filename , FileMode.Create ) );
                    break;
            }
            
            doc.Open();
        }
    }
}
