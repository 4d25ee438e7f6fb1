using System;

namespace APIReport
{
    /// <summary>Position of a section in the report - absolute uses its Top and Left</summary>
    public enum Position { left, center, right, absolute }

    /// <summary>What a painter paints when a cell fits its condition</summary>
    public enum ActionZone { all, col, row, colAndRow, cell }

    /// <summary>How a painter compares the content of a cell with its condition value</summary>
    public enum ConditionType { bigger, smaller, equal, like, alwaysTrue }

    /// <summary>How a series of a graph is drawn</summary>
    public enum TypeGraph { curve, bar, dashLine }
}
