/*
 * Shared enumerations plus the delegate through which a Template runs query text and receives a
 * DataTable.
 */
using System;
using System.Data;

namespace GeoGraphLibrary.Comparison
{
    [Serializable]
    public enum CoordinateType
    {
        Linear, //线性
        Logarithmic //对数
    }

    [Serializable]
    public enum CurveType
    {
        BrokenLine //折线
    }

    [Serializable]
    public enum CurveWidth //曲线宽度
    {
        /// <summary>
        /// Values are explicit, so casting a width to int yields 1, 4, 8 or 10, not its position.
        /// </summary>
        Thin = 1, //细
        Middle = 4, //中
        Thick = 8, //粗
        Fat = 10 //极粗
    }

    [Serializable]
    public enum ExplainDrawMode
    {
        NormalDraw, //常规
        FillDraw, //样本高度 >= 表头写入宽度（如A2号纸，字体大小为Max 10）
        WrapDraw //样本高度 <  表头写入宽度（如A2号纸，字体大小为Max 3）
    }

    public delegate DataTable RetrieveDataTableEventHandler(object sender, string sql);
}
