using System;
using System.Drawing;

namespace APIReport
{
    /// <summary>This class is holding a text of the report and its format</summary>
    public class ReportSectionText
    {
        private string text;
        private Font fontText = new Font("Times New Roman", 10);
        private Color foreColor = Color.Black;
        private ContentAlignment alignment = ContentAlignment.MiddleLeft;

        /// <summary>Constructor - the text is written as it is, CRLF gives a new line</summary>
        public ReportSectionText(string text)
        {
            this.text = text;
        }

        public string Text
        {
            get { return text; }
            set { text = value; }
        }
        /// <summary>Font of the text (bold, italic and size are used) - Times New Roman 10 by default</summary>
        public Font FontText
        {
            get { return fontText; }
            set { fontText = value; }
        }
        /// <summary>Color of the text - black by default</summary>
        public Color ForeColor
        {
            get { return foreColor; }
            set { foreColor = value; }
        }
        /// <summary>Alignment of the text - left by default</summary>
        public ContentAlignment Alignment
        {
            get { return alignment; }
            set { alignment = value; }
        }
    }
}
