using System;
using System.Drawing;

namespace APIReport
{
    /// <summary>A painter checks the content of the cells of a data section and, where the condition fits, changes the background color, the text color, the font or the value of its action zone</summary>
    public class Painter
    {
        private string conditionValue;
        private ActionZone myActionZone;
        private ConditionType myConditionType;
        private int rowConditionZone;
        private int colConditionZone;
        private Color backgroundColor;
        private bool hasDefinedBackgroundColor = false;
        private Color foreColor;
        private bool hasDefinedForeColor = false;
        private Font font;
        private bool hasDefinedFont = false;
        private string newValue;
        private bool hasNewValue = false;

        /// <summary>Constructor</summary>
        /// <param name="conditionValue">value the content of the cells is compared with</param>
        /// <param name="actionZone">what is painted when a cell fits the condition</param>
        /// <param name="conditionType">how the content of the cells is compared with the condition value</param>
        /// <param name="rowConditionZone">index of the row checked, -1 for every row</param>
        /// <param name="colConditionZone">index of the column checked, -1 for every column</param>
        /// <param name="backgroundColor">background color given to the action zone</param>
        public Painter(string conditionValue, ActionZone actionZone, ConditionType conditionType, int rowConditionZone, int colConditionZone, Color backgroundColor)
        {
            this.conditionValue = conditionValue;
            this.myActionZone = actionZone;
            this.myConditionType = conditionType;
            this.rowConditionZone = rowConditionZone;
            this.colConditionZone = colConditionZone;
            BackgroundColor = backgroundColor;
        }

        public string ConditionValue
        {
            get { return conditionValue; }
            set { conditionValue = value; }
        }
        public ActionZone MyActionZone
        {
            get { return myActionZone; }
            set { myActionZone = value; }
        }
        public ConditionType MyConditionType
        {
            get { return myConditionType; }
            set { myConditionType = value; }
        }
        public int RowConditionZone
        {
            get { return rowConditionZone; }
            set { rowConditionZone = value; }
        }
        public int ColConditionZone
        {
            get { return colConditionZone; }
            set { colConditionZone = value; }
        }
        public Color BackgroundColor
        {
            get { return backgroundColor; }
            set { backgroundColor = value; hasDefinedBackgroundColor = true; }
        }
        public bool HasDefinedBackgroundColor
        {
            get { return hasDefinedBackgroundColor; }
        }
        public Color ForeColor
        {
            get { return foreColor; }
            set { foreColor = value; hasDefinedForeColor = true; }
        }
        public bool HasDefinedForeColor
        {
            get { return hasDefinedForeColor; }
        }
        public Font Font
        {
            get { return font; }
            set { font = value; hasDefinedFont = true; }
        }
        public bool HasDefinedFont
        {
            get { return hasDefinedFont; }
        }
        /// <summary>value written in the cells of the action zone</summary>
        public string NewValue
        {
            get { return newValue; }
            set { newValue = value; hasNewValue = true; }
        }
        public bool HasNewValue
        {
            get { return hasNewValue; }
        }
    }
}
