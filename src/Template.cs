/*
 * Models one chart track: a title strip showing JH, then a row of columns, with depth mapped to
 * vertical millimetres through Scale. Column data comes through the RetrieveDataTable delegate,
 * which must be assigned before ResetColumnSourceTable or AppendCurveColumnData run, and columns
 * sharing a Name are loaded together. Before drawing or converting coordinates, ScrollDistance is
 * set and ResetCurrentDrawingInfo is called, because GetY, GetDepth, Draw and the height
 * properties read the drawing window it computes. Hit-testing methods shift the point down past
 * the title and left by each column's width so every column sees local coordinates. Persistence is
 * custom through GetObjectData and the protected constructor, and Clone reuses it.
 */
using System;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Collections;
using System.Data;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using System.Linq;

namespace GeoGraphLibrary.Comparison
{
    [Serializable]
    public enum PickupType
    {
        None,
        Curve,
        Header,
        Body,
        Template
    }

    [Serializable]
    public class Template : ISerializable
    {
        /// <summary>
        /// The column collection is created with this template passed to it, and title text is
        /// centred both horizontally and vertically.
        /// </summary>
        public Template()
        {
            columns = new ColumnBase.ColumnCollection(this);
            stringFormat.Alignment = StringAlignment.Center;
            stringFormat.LineAlignment = StringAlignment.Center;
        }

        /// <summary>
        /// Rebuilds a template from the keys GetObjectData writes. RetrieveDataTable,
        /// scrollDistance, TitleHeight, the drawing depths, BodyCutHeight, CurrentHScaleLineNo and
        /// PickupResult are not stored and keep their field defaults, so a loaded template needs
        /// its delegate assigned and ResetCurrentDrawingInfo called before use.
        /// </summary>
        protected Template(SerializationInfo info, StreamingContext context)
        {
            columns = (ColumnBase.ColumnCollection)info.GetValue("Columns",
                            typeof(ColumnBase.ColumnCollection));

            HScaleLineColor1 = (Color)info.GetValue("HScaleLineColor1",
                            typeof(Color));
            HScaleLineColor2 = (Color)info.GetValue("HScaleLineColor2",
                            typeof(Color));
            VScaleLineColor = (Color)info.GetValue("VScaleLineColor",
                            typeof(Color));
            HScaleLineStyle1 = (DashStyle)info.GetValue("HScaleLineStyle1",
                            typeof(DashStyle));
            HScaleLineStyle2 = (DashStyle)info.GetValue("HScaleLineStyle2",
                            typeof(DashStyle));
            VScaleLineStyle = (DashStyle)info.GetValue("VScaleLineStyle",
                            typeof(DashStyle));
            Scale = info.GetSingle("Scale");
            BorderColor = (Color)info.GetValue("BorderColor",
                            typeof(Color));
            CurrentHeaderHeight = info.GetSingle("CurrentHeaderHeight");
            KeyIntervalH1 = info.GetInt32("KeyIntervalH1");
            KeyIntervalH2 = info.GetInt32("KeyIntervalH2");
            BreakDepthInterval = info.GetInt32("BreakDepthInterval");
            StartDepth = info.GetSingle("StartDepth");
            EndDepth = info.GetSingle("EndDepth");
            HypoTemplate = (ComparisonTemplate)info.GetValue("HypoTemplate",
                            typeof(ComparisonTemplate));
            Name = info.GetString("Name");
            JH = info.GetString("JH");
            KeyRangeSql = info.GetString("KeyRangeSql");

            // stringFormat is not serialized, so its alignment is set again here just as in the
            // public constructor.
            stringFormat.Alignment = StringAlignment.Center;
            stringFormat.LineAlignment = StringAlignment.Center;
        }

        /// <summary>
        /// Key names must match those read in the deserialization constructor; a field added on one
        /// side must be added on the other.
        /// </summary>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("Columns", columns);

            info.AddValue("HScaleLineColor1", HScaleLineColor1);
            info.AddValue("HScaleLineColor2", HScaleLineColor2);
            info.AddValue("VScaleLineColor", VScaleLineColor);
            info.AddValue("HScaleLineStyle1", HScaleLineStyle1);
            info.AddValue("HScaleLineStyle2", HScaleLineStyle2);
            info.AddValue("VScaleLineStyle", VScaleLineStyle);
            info.AddValue("Scale", Scale);
            info.AddValue("BorderColor", BorderColor);
            info.AddValue("CurrentHeaderHeight", CurrentHeaderHeight);
            info.AddValue("KeyIntervalH1", KeyIntervalH1);
            info.AddValue("KeyIntervalH2", KeyIntervalH2);
            info.AddValue("BreakDepthInterval", BreakDepthInterval);
            info.AddValue("StartDepth", StartDepth);
            info.AddValue("EndDepth", EndDepth);
            info.AddValue("HypoTemplate", HypoTemplate);
            info.AddValue("Name", Name);
            info.AddValue("JH", JH);
            info.AddValue("KeyRangeSql", KeyRangeSql);
        }

        /// <summary>
        /// The title strip is drawn on screen, when paging output, or on the first printed page; on
        /// later pages of continuous printing only the columns are drawn, with no title offset.
        /// When the title is drawn, the transform moves the columns below it and is undone
        /// afterwards so the caller's coordinates are left unchanged.
        /// </summary>
        public void Draw(Graphics g)
        {
            bool drawTitle = false;
            if (HypoTemplate == null || !HypoTemplate.IsPrinting)
            {
                drawTitle = true;
            }
            else
            {
                if (HypoTemplate.PagingOutput ||
                        HypoTemplate.CurrentPageNo == 1)
                {
                    drawTitle = true;
                }
            }

            if (drawTitle)
            {
                pen.Color = BorderColor;
                RectangleF rect = new RectangleF(
                    0, 0, TotalWidth, TitleHeight);
                this.brush.Color = Color.Black;
                // The selected-template highlight, white text on a blue fill, appears only when
                // not printing.
                if (PickupResult == PickupType.Template)
                {
                    if (HypoTemplate == null || !HypoTemplate.IsPrinting)
                    {
                        this.brush.Color = Color.White;
                        g.FillRectangle(selBkBrush, rect);
                    }
                }
                if (JH != null)
                {
                    g.DrawString(JH, font, brush, rect, stringFormat);
                }
                g.DrawRectangle(pen, 0, 0, rect.Width, rect.Height);
                g.TranslateTransform(0, TitleHeight);
                columns.Draw(g);
                g.TranslateTransform(0, -TitleHeight);
            }
            else
            {
                columns.Draw(g);
            }
        }

        /// <summary>
        /// Loads data for every column with this Name; a null name or no match does nothing. If the
        /// first match is a CurveColumn, every match is handled as one: the distinct field names of
        /// all their curves go into a single query and the one resulting table is assigned to all
        /// of them. Other column kinds load through the first match, and the rest sync from it.
        /// </summary>
        public void ResetColumnSourceTable(string columnName)
        {
            if (columnName == null)
            {
                return;
            }

            ArrayList list = new ArrayList();
            foreach (ColumnBase column in this.columns)
            {
                if (column.Name == columnName)
                {
                    list.Add(column);
                }
            }

            if (list.Count == 0)
            {
                return;
            }

            Type type = list[0].GetType();
            if (type == typeof(CurveColumn))
            {
                // 提取出所有字段名称
                ArrayList fieldNameList = new ArrayList();
                foreach (CurveColumn column in list)
                {
                    foreach (Curve curve in column.Curves)
                    {
                        if (fieldNameList.IndexOf(curve.FieldName) < 0)
                        {
                            fieldNameList.Add(curve.FieldName);
                        }
                    }
                }

                // 提取曲线数据
                DataTable table = null;
                CurveColumn firstColumn = (CurveColumn)list[0];
                if (fieldNameList.Count > 0)
                {
                    // Example: curves on GR and SP give "a.GR,a.SP" when the first column is
                    // MultiSource, otherwise "GR,SP"; the trailing comma is trimmed below.
                    string fieldNames = "";
                    foreach (string fieldName in fieldNameList)
                    {
                        if (firstColumn.MultiSource)
                        {
                            fieldNames += "a." + fieldName + ",";
                        }
                        else
                        {
                            fieldNames += fieldName + ",";
                        }
                    }
                    fieldNames = fieldNames.TrimEnd(new char[] { ',' });

                    // The format arguments fill SqlFormatString as {0} field list, {1} JH, {2}
                    // StartDepth, {3} EndDepth, always taken from the first matching column.
                    table = this.RetrieveDataTable(this, string.Format(
                                firstColumn.SqlFormatString,
                                fieldNames, this.JH, this.StartDepth, this.EndDepth));
                    if (table != null)
                    {
                        if (firstColumn.TableName != null && firstColumn.TableName.Trim() != "")
                        {
                            table.TableName = firstColumn.TableName.Trim();
                        }
                        // The primary key is the column named VScaleFieldName, so the query result
                        // is expected to contain that field.
                        table.PrimaryKey = new DataColumn[] { 
                                table.Columns[firstColumn.VScaleFieldName] };
                    }
                }
                // Runs even when no curves exist or the query returns null, so every matching
                // column then ends up with a null Table.
                foreach (CurveColumn column in list)
                {
                    column.Table = table;
                }
            }
            else
            {
                ColumnBase c1 = (ColumnBase)list[0];
                c1.SetSourceTable();
                for (int i = 1; i < list.Count; i++)
                {
                    ((ColumnBase)(list[i])).SyncSourceTable(c1);
                }
            }
        }

        /// <summary>
        /// Collects each distinct Name once, so columns sharing a Name are loaded together by a
        /// single call to the per-name overload.
        /// </summary>
        public void ResetColumnSourceTable()
        {
            ArrayList list = new ArrayList();
            foreach (ColumnBase column in this.columns)
            {
                if (list.IndexOf(column.Name) < 0)
                {
                    list.Add(column.Name);
                }
            }
            foreach (string columnName in list)
            {
                ResetColumnSourceTable(columnName);
            }
        }

        /// <summary>
        /// Adds one field to an already-loaded curve table instead of reloading it. The query
        /// result is expected to hold the depth key in column 0 and the value in column 1; each
        /// existing row looks up its VScaleFieldName value in that result and copies the value, and
        /// rows with no match keep DBNull. Nothing happens if no column has this Name or its Table
        /// is null; a null query result clears the data of every column with the Name.
        /// </summary>
        public void AppendCurveColumnData(string columnName, string fieldName)
        {
            // 选取绑定数据列
            CurveColumn column = null;
            foreach (ColumnBase column2 in this.Columns)
            {
                if (column2.Name == columnName)
                {
                    column = (CurveColumn)column2;
                }
            }
            if (column == null || column.Table == null)
            {
                return;
            }

            // 提取数据
            string sql = column.SqlFormatString;
            sql = string.Format(sql, column.MultiSource ? "a." + fieldName : fieldName, 
                    this.JH, this.StartDepth, this.EndDepth);
            DataTable table = this.RetrieveDataTable(this, sql);

            if (table == null)
            {
                ClearData(columnName);
                return;
            }

            // The new column is named and typed after the query's second column and allows nulls,
            // so rows without a match stay valid.
            DataColumn newColumn = new DataColumn(table.Columns[1].ColumnName,
                                    table.Columns[1].DataType);
            newColumn.AllowDBNull = true;
            column.Table.Columns.Add(newColumn);

            table.PrimaryKey = new DataColumn[] { table.Columns[0] };
            foreach (DataRow row in column.Table.Rows)
            {
                DataRow sourceRow = table.Rows.Find(row[column.VScaleFieldName]);
                if (sourceRow != null)
                {
                    row[newColumn.ColumnName] = sourceRow[1];
                }
            }
        }

        /// <summary>
        /// Recomputes the visible depth window for a body of the given height in mm, starting at
        /// ScrollDistance; a negative height counts as zero and an empty column list changes
        /// nothing. One representative column per Name gets SetDrawingRows, then every other column
        /// with that Name copies its state through SyncCurrentDrawingInfo.
        /// </summary>
        public void ResetCurrentDrawingInfo(float height)
        {
            if (height < 0)
            {
                height = 0;
            }
            ArrayList list = new ArrayList();
            foreach (ColumnBase column in this.columns)
            {
                bool listed = false;
                foreach (ColumnBase column2 in list)
                {
                    if (column.Name == column2.Name)
                    {
                        listed = true;
                        break;
                    }
                }
                if (!listed)
                {
                    list.Add(column);
                }
            }
            if (list.Count == 0)
            {
                return;
            }

            // 设置当前显示上边界处的刻度线标志
            this.CurrentHScaleLineNo = 0;
            float lineDepth = this.StartDepth;
            float topDepth = this.StartDepth + this.ScrollDistance * this.Scale;
            while (lineDepth < topDepth)
            {
                lineDepth += KeyIntervalH1;
                if (this.CurrentHScaleLineNo == this.KeyIntervalH2)
                {
                    this.CurrentHScaleLineNo = 1;
                }
                else
                {
                    this.CurrentHScaleLineNo++;
                }
            }
            // When the view starts exactly at StartDepth the loop never runs, so the first line is
            // numbered 1.
            if (this.CurrentHScaleLineNo == 0)
            {
                this.CurrentHScaleLineNo = 1;
            }

            // 设置当前Body高度余量
            this.BodyCutHeight = (lineDepth - topDepth) / this.Scale;

            // 设置开始绘制深度和结束绘制深度
            this.DrawingStartDepth = this.StartDepth 
                                        + this.ScrollDistance * this.Scale;
            this.DrawingEndDepth = this.DrawingStartDepth 
                                        + height * this.Scale;
            if (this.DrawingEndDepth > this.EndDepth)
            {
                this.DrawingEndDepth = this.EndDepth;
            }
            foreach (ColumnBase column2 in list)
            {
                column2.SetDrawingRows(DrawingStartDepth, DrawingEndDepth);
            }

            // Reference inequality keeps the representative column from syncing with itself.
            foreach (ColumnBase column2 in list)
            {
                foreach (ColumnBase column3 in this.columns)
                {
                    if (column3.Name == column2.Name
                            && !object.ReferenceEquals(column2, column3))
                    {
                        column3.SyncCurrentDrawingInfo(column2);
                    }
                }
            }
        }

        /// <summary>
        /// True when any column with this Name has a loaded Table containing the field; columns
        /// without a Table are skipped.
        /// </summary>
        public bool IsFieldExist(string columnName, string fieldName)
        {
            foreach (ColumnBase column in this.columns)
            {
                if (column.Table != null
                        && column.Name == columnName
                        && column.Table.Columns.Contains(fieldName))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True only when no other column with the same Name has a curve on fieldName; the column
        /// itself is skipped by reference, and every other same-named column is cast to
        /// CurveColumn.
        /// </summary>
        public bool IsFieldExclusiveUsed(CurveColumn column, string fieldName)
        {
            foreach (ColumnBase column2 in this.columns)
            {
                if (column2.Name == column.Name)
                {
                    if (!object.ReferenceEquals(column2, column))
                    {
                        foreach (Curve curve in ((CurveColumn)column2).Curves)
                        {
                            if (curve.FieldName == fieldName)
                            {
                                return false;
                            }
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Removes the field from the Table of each column with this Name; when a single column
        /// remains, the Table reference is set to null. With a shared table the first removal
        /// empties it, and later columns then find the field gone and also drop the reference.
        /// </summary>
        public void RemoveField(string columnName, string fieldName)
        {
            foreach (ColumnBase column in this.columns)
            {
                if (column.Name == columnName)
                {
                    if (column.Table != null)
                    {
                        if (column.Table.Columns.Contains(fieldName))
                        {
                            column.Table.Columns.Remove(fieldName);
                        }
                        if (column.Table.Columns.Count == 1)
                        {
                            column.Table = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Empties and detaches the Table of every column with this Name; a shared table is emptied
        /// by the first column, so later columns find it already empty.
        /// </summary>
        public void ClearData(string name)
        {
            foreach (ColumnBase column in this.columns)
            {
                if (column.Name == name && column.Table != null)
                {
                    column.Table.Clear();
                    column.Table = null;
                }
            }
        }

        public void ClearAllData()
        {
            foreach (ColumnBase column in this.columns)
            {
                if (column.Table != null)
                {
                    column.Table.Clear();
                    column.Table = null;
                }
            }
        }

        /// <summary>
        /// Body-relative y in mm. Example: Scale 0.5, DrawingStartDepth 100, depth 110 gives (110 -
        /// 100) / 0.5 = 20.
        /// </summary>
        public float GetY(float depth)
        {
            return (depth - DrawingStartDepth) / Scale;
        }

        /// <summary>
        /// Adds the title and header heights except on continuous-print pages after the first,
        /// where no offset is added.
        /// </summary>
        public float GetAbsY(float depth)
        {
            if (HypoTemplate != null && HypoTemplate.IsPrinting
                    && !HypoTemplate.PagingOutput
                    && HypoTemplate.CurrentPageNo > 1)
            {
                return (depth - DrawingStartDepth) / Scale;
            }
            else
            {
                return (depth - DrawingStartDepth) / Scale
                    + TitleHeight + CurrentHeaderHeight;
            }
        }

        /// <summary>
        /// Inverse of GetY; returns NaN for points above the body or below EndDepth. Example: y 20,
        /// Scale 0.5, DrawingStartDepth 100 gives 110.
        /// </summary>
        public float GetDepth(float y)
        {
            float depth = y * Scale + DrawingStartDepth;
            if (y < 0 || depth > EndDepth)
            {
                return Single.NaN;
            }
            else
            {
                return depth;
            }
        }

        /// <summary>
        /// Inverse of GetAbsY; the same page rule decides whether the title and header heights are
        /// subtracted before converting.
        /// </summary>
        public float GetDepthFromAbsY(float y)
        {
            float y2;
            if (HypoTemplate != null && HypoTemplate.IsPrinting
                    && !HypoTemplate.PagingOutput
                    && HypoTemplate.CurrentPageNo > 1)
            {
                y2 = y;
            }
            else
            {
                y2 = y - TitleHeight - CurrentHeaderHeight;
            }
            float depth = y2 * Scale + DrawingStartDepth;
            if (y2 < 0 || depth > EndDepth)
            {
                return Single.NaN;
            }
            else
            {
                return depth;
            }
        }

        /// <summary>
        /// A gap exactly equal to BreakDepthInterval is not too far; only a larger one is.
        /// </summary>
        public bool IsKeysTooFar(float depth1, float depth2)
        {
            return Math.Abs(depth2 - depth1) > this.BreakDepthInterval;
        }

        public int GetCountOfColumn(string name)
        {
            int count = 0;
            foreach (ColumnBase column in this.Columns)
            {
                if (column.Name == name)
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// Takes the point relative to the template's top-left corner. Every column's Pickup runs
        /// even after a hit, so each one updates its own state, but only the first result other
        /// than None is kept; a title hit is set first and so wins.
        /// </summary>
        public void Pickup(PointF point)
        {
            this.PickupResult = PickupType.None;
            RectangleF rect = new RectangleF(0, 0, TotalWidth, TitleHeight);
            if (rect.Contains(point))
            {
                this.PickupResult = PickupType.Template;
            }
            point.Y -= this.TitleHeight;
            foreach (ColumnBase column in this.Columns)
            {
                if (this.PickupResult == PickupType.None)
                {
                    this.PickupResult = column.Pickup(point);
                }
                else
                {
                    column.Pickup(point);
                }
                point.X -= column.Width;
            }
        }

        /// <summary>
        /// Returns the column whose header strip contains the point, or null when the point is in
        /// the title or outside every header.
        /// </summary>
        public ColumnBase PickupHeader(PointF point)
        {
            RectangleF rect = new RectangleF(0, 0, TotalWidth, TitleHeight);
            if (rect.Contains(point))
            {
                return null;
            }
            point.Y -= this.TitleHeight;
            foreach (ColumnBase column in this.Columns)
            {
                rect = new RectangleF(0, 0, column.Width, CurrentHeaderHeight);
                if (rect.Contains(point))
                {
                    return column;
                }
                point.X -= column.Width;
            }
            return null;
        }

        /// <summary>
        /// Returns the column whose body area contains the point, or null when the point is in the
        /// title, a header, or outside every column.
        /// </summary>
        public ColumnBase PickupBody(PointF point)
        {
            RectangleF rect = new RectangleF(0, 0, TotalWidth, TitleHeight);
            if (rect.Contains(point))
            {
                return null;
            }
            point.Y -= this.TitleHeight;
            foreach (ColumnBase column in this.Columns)
            {
                rect = new RectangleF(0, this.CurrentHeaderHeight,
                    column.Width, CurrentBodyHeight);
                if (rect.Contains(point))
                {
                    return column;
                }
                point.X -= column.Width;
            }
            return null;
        }

        /// <summary>
        /// A band 0.6 mm tall, centred on the header's bottom edge and spanning the full width,
        /// serves as the header resize handle.
        /// </summary>
        public Template TrySizingHeader(PointF point)
        {
            RectangleF rect = new RectangleF(0,
                this.TitleHeight + this.CurrentHeaderHeight - 0.3f,
                this.TotalWidth, 0.6f);
            if (rect.Contains(point))
            {
                return this;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// A 0.6 mm band centred on each column's right edge, over header and body height, serves
        /// as its resize handle; the first column whose band contains the point is returned.
        /// </summary>
        public ColumnBase TrySizingColumn(PointF point)
        {
            point.Y -= TitleHeight;
            foreach (ColumnBase column in Columns)
            {
                RectangleF rect = new RectangleF(column.Width - 0.3f, 0,
                    0.6f, CurrentHeaderHeight + CurrentBodyHeight);
                if (rect.Contains(point))
                {
                    return column;
                }
                point.X -= column.Width;
            }
            return null;
        }

        /// <summary>
        /// Deep copy by a BinaryFormatter round trip, so only what GetObjectData writes is carried
        /// over and unstored state comes back as defaults. Any exception is shown in a message box
        /// and null is returned.
        /// </summary>
        public Template Clone()
        {
            BinaryFormatter formatter = new BinaryFormatter();
            MemoryStream stream = new MemoryStream();
            try
            {
                formatter.Serialize(stream, this);
                Byte[] buffer = stream.GetBuffer();
                stream.Close();
                stream = new MemoryStream(buffer);
                return (Template)formatter.Deserialize(stream);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString(), "提示",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            finally
            {
                stream.Close();
            }
            return null;
        }

        /// <summary>
        /// Sizes the depth range to fill the given overall height in mm: body height is the height
        /// minus title and header, at least 10, times Scale. Example: height 130 gives 130 - 10 -
        /// 20 = 100 mm of body and EndDepth 50. The new template starts with one axis column of
        /// width 15.
        /// </summary>
        public static Template NewTemplate(float height)
        {
            Template template = new Template();
            float h = height - template.TitleHeight - template.CurrentHeaderHeight;
            if (h < 10)
            {
                h = 10;
            }
            template.Scale = 0.5f;
            template.KeyIntervalH1 = 2;
            template.KeyIntervalH2 = 5;
            template.StartDepth = 0;
            template.EndDepth = h * template.Scale;

            template.DrawingStartDepth = template.StartDepth;
            template.DrawingEndDepth = template.EndDepth;
            template.BodyCutHeight = 0;
            template.CurrentHScaleLineNo = 1;

            AxisColumn axisColumn = new AxisColumn(15);
            axisColumn.HeaderText = "井深";
            template.columns.Add(axisColumn);
            return template;
        }

        private ColumnBase.ColumnCollection columns = null;

        private SolidBrush brush = new SolidBrush(Color.Black); //用于绘制字符
        private SolidBrush selBkBrush = new SolidBrush(Color.RoyalBlue); // 用于被选中时填充背景
        private Font font = new Font("Arial", 12, FontStyle.Bold, GraphicsUnit.Point); //字体
        private StringFormat stringFormat = new StringFormat(); //用于绘制文字
        private Pen pen = new Pen(Color.Black, 0.5f); //用于绘制小线段

        /// <summary>
        /// The ScrollDistance property clamps this value; writing the field directly skips the
        /// clamping.
        /// </summary>
        public float scrollDistance = 0;
        public Color HScaleLineColor1 = Color.Silver;
        public DashStyle HScaleLineStyle1 = DashStyle.Dot; //次刻度线颜色，样式
        public Color HScaleLineColor2 = Color.Black;
        public DashStyle HScaleLineStyle2 = DashStyle.Solid; //主刻度线颜色，样式
        public Color VScaleLineColor = Color.Silver;
        public DashStyle VScaleLineStyle = DashStyle.Dot; //纵刻度线颜色，样式
        public float Scale = 0.5f; //纵向比例（使用比例：比例尺 = 1 : Scale，即Scale米/毫米）
        public Color BorderColor = Color.Black; // 框边颜色
        public float CurrentHeaderHeight = 20; //当前Header高度（mm）
        // 标题高度
        public float TitleHeight = 10;
        public int KeyIntervalH1 = 10;  //次刻度线的间隔值（米）
        public int KeyIntervalH2 = 5; //主刻度线的间隔值（1个主刻度线/几个次刻度线）
        public float BodyCutHeight = 0; //出于绘制需要（整刻度而切割），需要绘制的Body剩余高度
        public int CurrentHScaleLineNo = 1; //当前显示上边界处的刻度线标志
        public int BreakDepthInterval = 10;// 打断深度间距
        public float StartDepth = 0; //开始深度（米）
        public float EndDepth = 0; //结束深度（米）
        public float DrawingStartDepth = 0;
        public float DrawingEndDepth = 0;
        public ComparisonTemplate HypoTemplate = null; //所属对比图模板
        public string Name = ""; //名称
        public string JH = null; //井号
        public string KeyRangeSql = null; //Key取值范围SQL语句

        // 当通过模板的ReadTemplate方法从磁盘加载模板时，必须确保为此属性
        // 指定了委托。
        public RetrieveDataTableEventHandler RetrieveDataTable = null;

        /// <summary>
        /// Set by Pickup; SelectedColumn and Draw's highlight read it.
        /// </summary>
        public PickupType PickupResult = PickupType.None;

        public ColumnBase.ColumnCollection Columns
        {
            get
            {
                return columns;
            }
        }

        /// <summary>
        /// Clamped to 0..TotalHeightOfBody mm, so the view top never passes EndDepth;
        /// ResetCurrentDrawingInfo must run afterwards for the drawing window to follow.
        /// </summary>
        public float ScrollDistance
        {
            get
            {
                return scrollDistance;
            }
            set
            {
                scrollDistance = value;
                if (scrollDistance < 0)
                {
                    scrollDistance = 0;
                }
                else if (scrollDistance > TotalHeightOfBody)
                {
                    scrollDistance = TotalHeightOfBody;
                }
            }
        }

        // CurrentBodyHeight = (DrawingEndDepth - DrawingStartDepth) / Scale
        public float CurrentBodyHeight
        {
            // Shrinks near the bottom, where DrawingEndDepth is clamped to EndDepth.
            get
            {
                return (DrawingEndDepth - DrawingStartDepth) / Scale;
            }
        }

        // CurrentTemplateHeight = TitleHeight + CurrentHeaderHeight + CurrentBodyHeight
        public float CurrentTemplateHeight
        {
            get
            {
                return TitleHeight + CurrentHeaderHeight + CurrentBodyHeight;
            }
        }

        // TotalHeightOfBody = (EndDepth - StartDepth) / Scale
        public float TotalHeightOfBody
        {
            get
            {
                return (EndDepth - StartDepth) / Scale;
            }
        }

        // TotalHeightOfBodyFromScollPos = (EndDepth - DrawingStartDepth) / Scale
        public float TotalHeightOfBodyFromScollPos
        {
            get
            {
                return (EndDepth - DrawingStartDepth) / Scale;
            }
        }

        // TotalHeightOfTemplate = TitleHeight + CurrentHeaderHeight + TotalHeightOfBody
        public float TotalHeightOfTemplate
        {
            get
            {
                return TitleHeight + CurrentHeaderHeight + TotalHeightOfBody;
            }
        }

        /// <summary>
        /// Null when nothing or only the title is picked; otherwise the first column reporting
        /// IsSelected, or null if none does.
        /// </summary>
        public ColumnBase SelectedColumn
        {
            get
            {
                if (this.PickupResult == PickupType.None
                    || this.PickupResult == PickupType.Template)
                {
                    return null;
                }
                foreach (ColumnBase column in this.columns)
                {
                    if (column.IsSelected)
                    {
                        return column;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Summed from the column widths on every call; it sets the title width and the hit-test
        /// extent.
        /// </summary>
        public float TotalWidth
        {
            get
            {
                float result = 0;
                foreach (ColumnBase column in this.columns)
                {
                    result += column.Width;
                }
                return result;
            }
        }
    }
}
