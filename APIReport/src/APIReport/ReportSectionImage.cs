using System;

namespace APIReport
{
    /// <summary>This class is holding an image of the report and its position</summary>
    public class ReportSectionImage
    {
        private string imageSource;
        private string relativePath;    //path of the image seen from the report file
        private string url;             //url of the image
        private Position position = Position.left;
        private int top = 0;
        private int left = 0;

        /// <summary>Constructor - using the path of the image file</summary>
        public ReportSectionImage(string imageSource)
        {
            this.imageSource = imageSource;
        }

        public string ImageSource
        {
            get { return imageSource; }
            set { imageSource = value; }
        }
        public string RelativePath
        {
            get { return relativePath == null ? "" : relativePath; }
            set { relativePath = value; }
        }
        public string Url
        {
            get { return url == null ? "" : url; }
            set { url = value; }
        }
        /// <summary>Position of the image - left by default</summary>
        public Position Position
        {
            get { return position; }
            set { position = value; }
        }
        public int Top
        {
            get { return top; }
            set { top = value; }
        }
        public int Left
        {
            get { return left; }
            set { left = value; }
        }
    }
}
