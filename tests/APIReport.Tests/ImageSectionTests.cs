/*
 * Renders one image section through a fresh document and compares the whole HTML string. It checks
 * which source the img tag takes and how the position setting changes the wrapping div.
 */
using APIReport;
using Xunit;

namespace APIReport.Tests
{
    public class ImageSectionTests
    {
        /// <summary>
        /// Puts the image in its own document so the result holds only this section; both tests
        /// call getResult with both flags false.
        /// </summary>
        private static string render(ReportSectionImage image)
        {
            DocumentHTML document = new DocumentHTML();
            document.addSectionImage(image);
            return document.getResult(false, false);
        }

        /// <summary>
        /// The rows trace the source choice. A relative path wins over the URL and is written with
        /// forward slashes, and a URL wins over the file. With neither, the file path becomes a
        /// file URL with the drive colon turned into a bar.
        /// </summary>
        [Theory]
        [InlineData("pics\\logo.jpg", "http://images.example/logo.jpg", "pics/logo.jpg")]
        [InlineData(null, "http://images.example/logo.jpg", "http://images.example/logo.jpg")]
        [InlineData(null, null, "file:///C|/pics/logo.jpg")]
        public void SourceIsRelativePathThenUrlThenTheFile(string relativePath, string url, string src)
        {
            ReportSectionImage image = new ReportSectionImage("C:\\pics\\logo.jpg");
            image.RelativePath = relativePath;
            image.Url = url;

            Assert.Equal("<br><br><div align=\"left\"><img src=\"" + src + "\"/></div>", render(image));
        }

        /// <summary>
        /// Center and right keep the two leading breaks. Absolute drops them and writes Top and
        /// Left, 10 and 20 here, into a positioned style.
        /// </summary>
        [Theory]
        [InlineData(Position.center, "<br><br><div align=\"center\">")]
        [InlineData(Position.right, "<br><br><div align=\"right\">")]
        [InlineData(Position.absolute, "<div style=\"position:absolute;top:10;left:20\">")]
        public void PositionPlacesTheImage(Position position, string div)
        {
            ReportSectionImage image = new ReportSectionImage("logo.jpg");
            image.RelativePath = "logo.jpg";
            image.Position = position;
            image.Top = 10;
            image.Left = 20;

            Assert.Equal(div + "<img src=\"logo.jpg\"/></div>", render(image));
        }
    }
}
