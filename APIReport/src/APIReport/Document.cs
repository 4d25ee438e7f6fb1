using System;
using System.Collections;

namespace APIReport
{
    /// <summary>Base class of the documents - holds the sections of the report in the order they were added</summary>
    public class Document
    {
        private ArrayList alParts = new ArrayList();

        /// <summary>The sections of the report (text, data, graph or image), in the order they were added</summary>
        public ArrayList AlParts
        {
            get { return alParts; }
            set { alParts = value; }
        }

        /// <summary>add a text section at the end of the report</summary>
        public void addSectionText(ReportSectionText sectionText)
        {
            alParts.Add(sectionText);
        }

        /// <summary>add a data section (table) at the end of the report</summary>
        public void addSectionData(ReportSectionData sectionData)
        {
            alParts.Add(sectionData);
        }

        /// <summary>add a graph section at the end of the report</summary>
        public void addSectionGraph(ReportSectionGraph sectionGraph)
        {
            alParts.Add(sectionGraph);
        }

        /// <summary>add an image section at the end of the report</summary>
        public void addSectionImage(ReportSectionImage sectionImage)
        {
            alParts.Add(sectionImage);
        }
    }
}
