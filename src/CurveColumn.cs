/*
 * Draws one column of a depth-keyed chart: a header with one labelled strip per curve, and a body
 * with grid lines and each curve drawn as a broken line from DataTable rows. CurveColumn owns the
 * curves, the shared linear or logarithmic scale, the grid and mouse picking, while each Curve
 * keeps a back reference to its column. Through that reference a Curve reads the rows to draw, the
 * table, the width and the owner's depth mapping. GetX turns a field value into X and Owner.GetY
 * turns a key into Y. Null values are bridged to the nearest non-null row unless the owner judges
 * the keys too far apart, and with MoveCurvePeak set, values past the scale are redrawn in shifted
 * passes.
 */
using System;
using System.Collections;
using System.Runtime.Serialization;
using System.Windows.Forms;

using System.Drawing;
using System.Drawing.Drawing2D;

using System.Data;
using System.Globalization;

namespace GeoGraphLibrary.Comparison
{
	
	#region ----- Curve -----

	/// <summary>
	/// Curve : 正序关系曲线类
	/// </summary>
	[Serializable]
	public class Curve:ISerializable
	{
		/// <summary>
		/// 刷子
		/// </summary>
		private SolidBrush	brush=new SolidBrush(Color.Black);
		/// <summary>
		/// 钢笔
		/// </summary>
		private Pen			pen=new Pen(Color.Black);
		/// <summary>
		/// 字体
		/// </summary>
		private Font		font=new Font("Arial",9,GraphicsUnit.Point);
		/// <summary>
		/// 字符格式
		/// </summary>
		private StringFormat stringFormat=new StringFormat();
		/// <summary>
		/// Fill for the header strip of the selected curve, painted behind white text.
		/// </summary>
		private SolidBrush	selBkBrush=new SolidBrush(Color.RoyalBlue);

		/// <summary>
		/// 左值
		/// </summary>
		public float		LeftValue=0;
		/// <summary>
		/// 右值
		/// </summary>
		public float		RightValue=0;

		/// <summary>
		/// 曲线名
		/// </summary>
		public string		Name="";
		/// <summary>
		/// 读取数据字段名
		/// </summary>
		public string		FieldName="";
		/// <summary>
		/// 单位
		/// </summary>
		public string		Unit="";
		/// <summary>
		/// 绘制时所用字符串
		/// </summary>
		public string		DrawingString="";

		/// <summary>
		/// 曲线宽度
		/// </summary>
		public CurveWidth	LineWidth=CurveWidth.Thin;
		/// <summary>
		/// 曲线类型
		/// </summary>
		public CurveType	LineType=CurveType.BrokenLine;
		/// <summary>
		/// 曲线颜色
		/// </summary>
		public Color		LineColor
		{
			// The setter colours both pen and brush, so the label text and the line always match;
			// DrawDescription relies on this to switch to white and back.
			get{return pen.Color;}
			set{pen.Color=value;brush.Color=value;}
		}
		/// <summary>
		/// 曲线类型
		/// </summary>
		public DashStyle	LineStyle
		{
			get{return pen.DashStyle;}
			set{pen.DashStyle=value;}
		}

		/// <summary>
		/// Back reference used by drawing, GetX and the row searches for the table, width, key
		/// field and owner; Draw does nothing while it is null.
		/// </summary>
		private			CurveColumn		column=null;
		
		/// <summary>
		/// 曲线中间偏移处理标记
		/// </summary>
		private			float	peakTag=0;
		/// <summary>
		/// 曲线中间值偏移标记
		/// </summary>
		public			bool MoveCurvePeak=false;

		public Curve(CurveColumn column)
		{
			this.column=column;
		}
		/// <summary>
		/// LineColor is assigned through the property so the brush gets the colour too.
		/// </summary>
		public Curve(string name, string fieldName, string unit, string drawingString, float leftValue, float rightValue, Color color, DashStyle style, CurveWidth width, CurveType type, bool movePeak, CurveColumn column)
		{
			Name=name;
			FieldName=fieldName;
			Unit=unit;
			DrawingString=drawingString;

			LeftValue=leftValue;
			RightValue=rightValue;

			LineColor=color;
			LineStyle=style;
			LineWidth=width;
			LineType=type;
			MoveCurvePeak=movePeak;

			this.column=column;
		}

		/// <summary>
		/// Values are read by name, so their order does not matter; a stream written without
		/// MoveCurvePeak makes GetBoolean throw SerializationException, which falls back to false.
		/// </summary>
		protected Curve(SerializationInfo info, StreamingContext context)
		{
			Name=info.GetString("Name");
			FieldName=info.GetString("FieldName");
			Unit=info.GetString("Unit");
			DrawingString=info.GetString("DrawingString");
			
			LeftValue=info.GetSingle("LeftValue");
			RightValue=info.GetSingle("RightValue");

			LineColor=(Color)info.GetValue("LineColor",typeof(Color));
			LineStyle=(DashStyle)info.GetValue("LineStyle",typeof(DashStyle));
			LineWidth=(CurveWidth)info.GetValue("LineWidth",typeof(CurveWidth));
			LineType=(CurveType)info.GetValue("LineType",typeof(CurveType));

			// The column is stored in each curve, so curve and column reference each other in the
			// serialized graph.
			column=(CurveColumn)info.GetValue("Column",typeof(CurveColumn));

			try
			{
				MoveCurvePeak=info.GetBoolean("MoveCurvePeak");
			}
			catch(SerializationException)
			{
				MoveCurvePeak=false;
			}
		}

		#region ISerializable 成员

		/// <summary>
		/// 序列化
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("Name",Name);
			info.AddValue("Unit",Unit);
			info.AddValue("DrawingString",DrawingString);
			info.AddValue("FieldName",FieldName);

			info.AddValue("LeftValue",LeftValue);
			info.AddValue("RightValue",RightValue);

			info.AddValue("LineWidth",LineWidth);
			info.AddValue("LineType",LineType);
			info.AddValue("LineColor",LineColor);
			info.AddValue("LineStyle",LineStyle);
			
			// Writes the back reference; the deserializing constructor reads it under the same
			// name.
			info.AddValue("Column",column);
			info.AddValue("MoveCurvePeak",MoveCurvePeak);
		}

		#endregion

		#region public void DrawDescription(Graphics g, RectangleF rect, bool isSelected)
		/// <summary>
		/// 绘制曲线描述
		/// </summary>
		public void DrawDescription(Graphics g, RectangleF rect, bool isSelected)
		{
			if(rect.IsEmpty)
				return;

			// The real colour is saved because selection temporarily turns text and line white.
			Color c=LineColor;
			if(isSelected)
			{
				// The blue highlight is skipped while the owner's HypoTemplate reports printing,
				// so printed headers keep the curve colour.
				if(column.Owner.HypoTemplate==null || !column.Owner.HypoTemplate.IsPrinting)
				{
					LineColor=Color.White;
					g.FillRectangle(selBkBrush,rect);
				}
			}

			
			// The underline width is one DpiY-th of a page unit; the rect is shortened by that
			// plus 1.5 so the bottom-aligned values and the underline fit inside the strip.
			pen.Width=1.0f/g.DpiY;
			
			rect.Height-=(1.5f+pen.Width);
			stringFormat.Alignment=StringAlignment.Center;
			stringFormat.LineAlignment=StringAlignment.Center;
			g.DrawString(DrawingString,font,brush,rect,stringFormat);

			stringFormat.Alignment=StringAlignment.Near;
			stringFormat.LineAlignment=StringAlignment.Far;
			// In linear mode each curve shows its own range; in logarithmic mode all curves share
			// the column's range, which is also what GetX uses there.
			g.DrawString((this.column.CoordinateType==CoordinateType.Linear?LeftValue:column.LeftValue).ToString(),font,brush,rect,stringFormat);
			stringFormat.Alignment=StringAlignment.Far;
			stringFormat.LineAlignment=StringAlignment.Far;
			g.DrawString((this.column.CoordinateType==CoordinateType.Linear?RightValue:column.RightValue).ToString(),font,brush,rect,stringFormat);
			
			// The underline sample uses the curve's pen, so it shows its colour and dash style.
			g.DrawLine(pen,rect.Left,rect.Bottom,rect.Right,rect.Bottom);

			// Restores the colour saved before the selection highlight.
			LineColor=c;
		}

		#endregion 

		#region public void Draw(Graphics g)
		/// <summary>
		/// 绘制曲线
		/// </summary>
		public void Draw(Graphics g)
		{
			if(this.column==null)
				return;
			// Nothing is drawn when the table lacks this curve's field.
			if(this.column.Table==null || !column.Table.Columns.Contains(FieldName))
				return;

			// The integer value of the CurveWidth member is divided by 10, e.g. a member worth 5
			// gives a pen 0.5 units wide.
			pen.Width=(int)LineWidth/10f;
			// Only BrokenLine is handled; other curve types draw nothing.
			switch(LineType)
			{
			case CurveType.BrokenLine:
				{
					// Cleared before the first pass so DrawBeeline can record the first
					// overflowing segment.
					peakTag=0;
					DrawBrokenLine(g,1);
					/// 当存在偏移标记的时候，递归调用该方法，以绘制截断部分的曲线
					if(MoveCurvePeak && peakTag!=0)
					{
						DashStyle style=pen.DashStyle;
						// Pass counter starting at 2; DrawBeeline multiplies the scale limit by
						// it, and the loop stops after 999 passes at most.
						int time=2;
						// The container keeps the accumulating translations away from the caller;
						// the millimetre unit matches the one DrawBody sets.
						GraphicsContainer container=g.BeginContainer();
						
						g.PageUnit=GraphicsUnit.Millimeter;
						
						for(;peakTag!=0 && time<1000;time++)
						{
							// Each pass takes the next dash style and shifts by a full column
							// width. Example with LeftValue 0, RightValue 100, width 20: value 150
							// maps to x 30, and after the -20 shift it appears at 10.
							pen.DashStyle=GetNextDashStyle(pen.DashStyle);
							g.TranslateTransform(peakTag*this.column.Width,0);
							// Reset so this pass can report an overflow beyond the next multiple
							// of the limit; the loop ends on a pass that finds none.
							peakTag=0;
							DrawBrokenLine(g,time);
						}
						// Ends the container, which drops all shifts; the original dash style is
						// then restored.
						g.EndContainer(container);
						
						pen.DashStyle=style;
					}
					break;
				}
			}
		}

		/// <summary>
		/// 绘制折线
		/// </summary>
		/// <param name="g"></param>
		/// <param name="time">当前调用的次数</param>
		private void DrawBrokenLine(Graphics g,int time)
		{
			// Three cases follow, chosen by how many rows the column selected for drawing; every
			// row pair ends in DrawBeeline, which skips pairs with a null row, a NaN coordinate or
			// keys too far apart.
			DataRow row1=null,row2=null;
			// With no rows in the window, one segment joins the nearest valued row above the start
			// to the nearest one below the end, and only when end depth exceeds start depth.
			if(this.column.DrawingRows.Length==0)
			{
				try
				{
					if(this.column.Owner.DrawingEndDepth>this.column.Owner.DrawingStartDepth)
					{
						row1=GetPreNonNullRow(this.column.Owner.DrawingStartDepth);
						row2=GetNextNonNullRow(this.column.Owner.DrawingEndDepth);
					}
					DrawBeeline(g,row1,row2,time);
				}
				catch
				{
				}
			}
			else if(this.column.DrawingRows.Length==1)
			{
				try
				{
					// A single row is drawn as one segment; a null value is first replaced by the
					// nearest valued row above it.
					row1=this.column.DrawingRows[0];
					if(row1[FieldName]==System.DBNull.Value)
						row1=GetPreNonNullRow(Convert.ToSingle(row1[this.column.VScaleFieldName]));
					if(row1==null)
						return;
					row2=GetNextNonNullRow(Convert.ToSingle(row1[this.column.VScaleFieldName]));
					DrawBeeline(g,row1,row2,time);
				}
				catch
				{
				}
			}
			else
			{
				// Last row with a value, so a null row can be bridged from the previous valid
				// point.
				DataRow pRow=null;
				for(int i=0;i<this.column.DrawingRows.Length-1;i++)
				{
					try
					{
						row1=this.column.DrawingRows[i];
						row2=this.column.DrawingRows[i+1];
						// For the first pair the seed is the nearest valued row above the window,
						// so a null at the top still joins a point off-screen.
						if(i==0)
							pRow=GetPreNonNullRow(Convert.ToSingle(row1[this.column.VScaleFieldName]));
						// A null row1 is replaced by pRow unless there is none or pRow is too far
						// from row2, in which case the pair is skipped.
						if(row1[FieldName]==System.DBNull.Value)
						{
							// 不能连接! 应该保持与上一个合法点的连接。没有上一个合法的value就放弃
							if(pRow==null || this.column.Owner.IsKeysTooFar(Convert.ToSingle(pRow[this.column.VScaleFieldName]),Convert.ToSingle(row2[this.column.VScaleFieldName])))
								continue; // 没有上一个合法的value就放弃
							row1=pRow;
						}
						else
							// 应该保持与上一个合法点的连接
							pRow=row1;

						if(row1==null)
							continue;

						/// row2如果为空或非法，就向下搜索
						while(row2[FieldName]==System.DBNull.Value)
						{
							i++;
							if(i<this.column.DrawingRows.Length-1)
							{
								// 允许抽道?
								if(!this.column.Owner.IsKeysTooFar(Convert.ToSingle(row1[this.column.VScaleFieldName]),Convert.ToSingle(this.column.DrawingRows[i+1][this.column.VScaleFieldName])))
									row2=this.column.DrawingRows[i+1];
								else
									break;
							}
							else
							{
								// Past the last drawing row the table is searched below; if
								// nothing is found the whole pass ends.
								row2=GetNextNonNullRow(Convert.ToSingle(row2[this.column.VScaleFieldName]));
								if(row2==null)
									return;
							}
						}
					
						DrawBeeline(g,row1,row2,time);
					}
					catch
					{
						// Any exception stops the pass, leaving already drawn segments in place.
						break;
					}
				}
			}
		}

		/// <summary>
		/// 获取指定值在column中的X值
		/// </summary>
		/// <param name="val"></param>
		/// <returns></returns>
		private float GetX(object val)
		{
			// NaN marks a value that cannot be placed; DrawBeeline skips such segments.
			if(val==System.DBNull.Value)
				return float.NaN;
			float x=0;
			try
			{
				x=Convert.ToSingle(val);
				
				float realWidth=0f;
				float logValue=0f;
				switch(this.column.CoordinateType)
				{
				case (CoordinateType.Linear):
					// Linear mapping with the curve's own range. Example LeftValue 0, RightValue
					// 100, width 20: value 25 gives x 5; LeftValue above RightValue reverses the
					// axis.
					realWidth=this.column.Width/(this.RightValue-this.LeftValue);
					x=(x-this.LeftValue)*realWidth;
					break;
				case (CoordinateType.Logarithmic):
					// Zero is clamped to the smaller column bound before Log10. Example bounds 1
					// and 100 (logs 0 and 2), width 20: value 10 gives log 1 and x 10.
					if(x==0)
						x=this.column.LeftValue<this.column.RightValue?this.column.LeftValue:this.column.RightValue;
					realWidth=this.column.Width/(this.column.RightLogValue-this.column.LeftLogValue);
					logValue=Convert.ToSingle(Math.Log10(x));
					x=(logValue-this.column.LeftLogValue)*realWidth;
					break;
				}
			}
			catch
			{
				// Values that fail conversion also yield NaN.
				return float.NaN;
			}
            
			return x;
		}
		
		/// <summary>
		/// 获取指定关键道value最接近的那个value非dbnull的行
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		private DataRow GetPreNonNullRow(float key)
		{
			// The search looks only within BreakDepthInterval above the key, nearest row first,
			// and returns null if every row in that window is null for this field. The key is
			// written into the filter in the invariant number format.
			string filter=string.Format(CultureInfo.InvariantCulture,"{0} < {1} and {0} > {2}",column.VScaleFieldName,key,(key-column.Owner.BreakDepthInterval));
			DataRow[] rows=column.Table.Select(filter,column.VScaleFieldName+" desc");
			for(int i=0;i<rows.Length;i++)
			{
				if(rows[i][this.FieldName]!=DBNull.Value)
					return rows[i];
			}
			return null;
		}
		/// <summary>
		/// 获取指定关键道value最接近的那个value非dbnull的行
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		private DataRow GetNextNonNullRow(float key)
		{
			// Mirror of GetPreNonNullRow: rows strictly below key, within BreakDepthInterval, in
			// ascending order so the first non-null one is the nearest; null if none.
			string filter=string.Format(CultureInfo.InvariantCulture,"{0} > {1} and {0} < {2}",column.VScaleFieldName,key,(key+column.Owner.BreakDepthInterval));
			DataRow[] rows=column.Table.Select(filter,column.VScaleFieldName);
			for(int i=0;i<rows.Length;i++)
			{
				if(rows[i][this.FieldName]!=DBNull.Value)
					return rows[i];
			}
			return null;
		}


		/// <summary>
		/// 绘制两个点连成的直线。
		/// 将两点的坐标转换为真实DataTable中的值，再由转换后的值得到在column中的点坐标
		/// </summary>
		/// <param name="row1"></param>
		/// <param name="row2"></param>
		/// <param name="g"></param>
		private void DrawBeeline(Graphics g, DataRow row1, DataRow row2, int time)
		{
			if(row1==null || row2==null)
				return;

			// Keys too far apart leave a gap instead of a line.
			if(this.column.Owner.IsKeysTooFar(Convert.ToSingle(row1[this.column.VScaleFieldName]),Convert.ToSingle(row2[this.column.VScaleFieldName])))
				return;

			float X1=GetX(row1[this.FieldName]);
			float X2=GetX(row2[this.FieldName]);
			if(float.IsNaN(X1) || float.IsNaN(X2))
				return;
			float Y1=this.column.Owner.GetY(Convert.ToSingle(row1[this.column.VScaleFieldName]));
			float Y2=this.column.Owner.GetY(Convert.ToSingle(row2[this.column.VScaleFieldName]));
			if(float.IsNaN(Y1) || float.IsNaN(Y2))
				return;

			// Only the first overflow in a pass is recorded; later segments cannot change the tag.
			if(MoveCurvePeak && peakTag==0)
			{
				float v1=Convert.ToSingle(row1[this.FieldName]);
				float v2=Convert.ToSingle(row2[this.FieldName]);
				if(this.column.CoordinateType==CoordinateType.Linear)
				{
					// The limit is the larger bound times the pass number. The tag is -1 when the
					// larger bound is on the right, so the next pass shifts left, and 1 when it is
					// on the left; values below the smaller bound never set it.
					if(this.LeftValue<this.RightValue)
					{
						if(v1>this.RightValue*time || v2>this.RightValue*time)
						{
							peakTag=-1;
						}
					}
					else
					{
						if(v1>this.LeftValue*time || v2>this.LeftValue*time)
						{
							peakTag=1;
						}
					}
				}
				else
				{
					// Logarithmic mode tests against the column's shared bounds instead of the
					// curve's.
					if(this.column.LeftValue<this.column.RightValue)
					{
						if(v1>this.column.RightValue*time || v2>this.column.RightValue*time)
						{
							peakTag=-1;
						}
					}
					else
					{
						if(v1>this.column.LeftValue*time || v2>this.column.LeftValue*time)
						{
							peakTag=1;
						}
					}
				}
			}

			// Each segment is drawn at its unshifted position in every pass.
			g.DrawLine(pen,X1,Y1,X2,Y2);
		}
		#endregion

		/// <summary>
		/// Cycles Solid, Dash, DashDot, DashDotDot, Dot and back to Solid, and maps any other style
		/// to Solid, so successive shifted passes look different.
		/// </summary>
		private DashStyle GetNextDashStyle(DashStyle style)
		{
			switch(style)
			{
				case DashStyle.Solid:
					return DashStyle.Dash;
				case DashStyle.Dash:
					return DashStyle.DashDot;
				case DashStyle.DashDot:
					return DashStyle.DashDotDot;
				case DashStyle.DashDotDot:
					return DashStyle.Dot;
				case DashStyle.Dot:
					return DashStyle.Solid;
				default:
					return DashStyle.Solid;
			}
		}
	}
	#endregion //--- Curve 

	#region ----- CurveColumn -----

	/// <summary>
	/// CurveColumn 的摘要说明。
	/// </summary>
	[Serializable]
	public class CurveColumn:ColumnBase,ISerializable
	{
		/// <summary>
		/// 曲线集合
		/// </summary>
		private	ArrayList		curves=new ArrayList();

		/// <summary>
		/// 选中的曲线对象
		/// </summary>
		private Curve			selectedCurve=null;


		/// <summary>
		/// 值的轴线为线性/对数轴线
		/// </summary>
		private CoordinateType	coordinateType=CoordinateType.Linear;
		/// <summary>
		/// 等分数量
		/// </summary>
		private int				partCount=5;

		/// <summary>
		/// Shared scale bounds shown in the header and used by GetX in logarithmic mode.
		/// </summary>
		private float			leftValue=1.0f;
		private float			rightValue=100.0f;

		/// <summary>
		/// Cached Log10 of the bounds; the defaults 0 and 2 match 1 and 100, and only the LeftValue
		/// and RightValue setters keep them in step.
		/// </summary>
		private float			leftLogValue=0;
		private float			rightLogValue=2f;


		/// <summary>
		/// 对数刻度的刻度线标记
		/// </summary>
		private ArrayList		logLineUnits=new ArrayList();

		/// <summary>
		/// H1 draws minor and H2 major horizontal grid lines, V the vertical ones; DrawScaleLines
		/// copies colour and style from Owner before each draw.
		/// </summary>
		private Pen				scaleLinePenH1=new Pen(Color.Silver,0.1f);
		private Pen				scaleLinePenH2=new Pen(Color.Black,0.1f);
		private Pen				scaleLinePenV=new Pen(Color.Silver,0.1f);

		public CurveColumn(float width):base(width)
		{
		}

		/// <summary>
		/// Restores base data first, then the curve list, scale and tick list by name.
		/// </summary>
		protected CurveColumn(SerializationInfo info, StreamingContext context):base(info,context)
		{
			curves=(ArrayList)info.GetValue("Curves",typeof(ArrayList));
			coordinateType=(CoordinateType)info.GetValue("CoordinateType",typeof(CoordinateType));
			partCount=info.GetInt32("PartCount");
			leftValue=info.GetSingle("LeftValue");
			rightValue=info.GetSingle("RightValue");

			leftLogValue=info.GetSingle("LeftLogValue");
			rightLogValue=info.GetSingle("RightLogValue");

			logLineUnits=(ArrayList)info.GetValue("LogLineUnits",typeof(ArrayList));
		}
		
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// Base data is written first, matching the deserializing constructor.
			base.GetObjectData (info, context);
			info.AddValue("Curves",curves);
			info.AddValue("CoordinateType",coordinateType);
			info.AddValue("PartCount",partCount);
			info.AddValue("LeftValue",leftValue);
			info.AddValue("RightValue",rightValue);

			info.AddValue("LeftLogValue",leftLogValue);
			info.AddValue("RightLogValue",rightLogValue);

			info.AddValue("LogLineUnits",logLineUnits);
		}

		#region ----- 绘制 -----
		#region protected override void DrawHeader(Graphics g)
		/// <summary>
		/// 绘制列头
		/// </summary>
		/// <param name="g">Graphics对象</param>
		protected override void DrawHeader(Graphics g)
		{
			// The whole-header highlight appears only when the column is selected with no curve;
			// otherwise the selected curve highlights its own strip.
			if(this.selectedCurve==null && IsSelected)
				base.DrawHeader(g);

			if(this.curves.Count>0)
			{
				// The header is split evenly, e.g. height 30 with 3 curves gives strips 10 high at
				// y 0, 10 and 20; Pickup uses the same split.
				float singleHeight=Owner.CurrentHeaderHeight/this.curves.Count;
				for(int i=0;i<this.curves.Count;i++)
				{
					RectangleF rect=new RectangleF(
						0,i*singleHeight,
						Width,singleHeight
					);
					Curve curve=((Curve)this.curves[i]);
					curve.DrawDescription(g,rect,(this.selectedCurve!=null && this.selectedCurve==curve));
				}
			}
		}
		#endregion

		#region protected override void DrawBody(Graphics g)
		/// <summary>
		/// 绘制列主体
		/// </summary> 
		/// <param name="g">Graphics对象</param>
		protected override void DrawBody(Graphics g)
		{
			// Body drawing runs in millimetres inside its own container, shifted below the header
			// when present and clipped to the body.
			GraphicsContainer container=g.BeginContainer();
			g.PageUnit=GraphicsUnit.Millimeter;
			if(this.hasHeader)
				g.TranslateTransform(0,Owner.CurrentHeaderHeight);
			g.SetClip(new RectangleF(0, 0, Width, Owner.CurrentBodyHeight));

			// Grid lines go first so the curves are drawn over them.
			DrawScaleLines(g);

			if(this.table!=null && drawingRows!=null)
			{
				foreach(Curve curve in curves)
					curve.Draw(g);
			}

			g.EndContainer(container);
		}
		#endregion

		#region public override void SetDrawingRows(float start, float end)
		/// <summary>
		/// 调整actualStartDepth,actualEndDepth以使得DrawingRows在曲线文件中有足够的上下值
		/// </summary>
		/// <param name="start"></param>
		/// <param name="end"></param>
		public override void SetDrawingRows(float start, float end)
		{
			// After the base selection, start and end are widened to the nearest keys outside them
			// and the base is called again. Example keys 10, 20, 30, 40 with start 15 and end 35
			// widen to 10 and 40, so edge segments reach off-screen points.
			base.SetDrawingRows (start,end);
			if(drawingRows!=null && drawingRows.Length>0)
			{
				DataRow[] rows=table.Select(string.Format(CultureInfo.InvariantCulture,"{0} < {1}",VScaleFieldName,start),VScaleFieldName);
				if(rows.Length>0)
				{
					start=Convert.ToSingle(rows[rows.Length-1][VScaleFieldName]);
				}
				rows=table.Select(string.Format(CultureInfo.InvariantCulture,"{0} > {1}",VScaleFieldName,end),VScaleFieldName);
				if(rows.Length>0)
				{
					end=Convert.ToSingle(rows[0][VScaleFieldName]);
				}
				base.SetDrawingRows(start,end);
			}
		}
		#endregion

		#region public override string GetValueInfo(float depth, float maxOffset)
		/// <summary>
		/// 根据关键道获取指定深度的描述信息，采用距该深度最近的点的值
		/// </summary>
		/// <param name="depth"></param>
		/// <returns></returns>
		public override string GetValueInfo(float depth,float maxOffset)
		{
			// Returns null when nothing is drawn or there are no curves.
			if(drawingRows==null || drawingRows.Length==0 || Curves.Count==0)
				return null;
			try
			{
				DataRow row1=null,row2=null;
				// row1 is the nearest row with key at or above depth and row2 the nearest with key
				// beyond it; both are required.
				DataRow[] rows=table.Select(string.Format(CultureInfo.InvariantCulture,"{0} <= {1}",VScaleFieldName,depth),VScaleFieldName+" desc");
				if(rows.Length>0)
					row1=rows[0];
				rows=table.Select(string.Format(CultureInfo.InvariantCulture,"{0} > {1}",VScaleFieldName,depth),VScaleFieldName);
				if(rows.Length>0)
					row2=rows[0];
				if(row1==null || row2==null)
					return null;

				float d1=Convert.ToSingle(row1[VScaleFieldName]);
				float d2=Convert.ToSingle(row2[VScaleFieldName]);
				// 绝对误差必须在允许范围之内
				if(Owner.IsKeysTooFar(d1,d2))
					return null;

				// 查找距depth最近的道
				DataRow row=row2;
				// Picks the nearer row, ties going to row2. Example d1 100, d2 101, depth 100.4:
				// 0.6 > 0.4, so row1.
				if(d2-depth>depth-d1)
					row=row1;

				string info="";

				// 相对误差必须在maxOffset以内才显示info
				float offset=(Convert.ToSingle(row[VScaleFieldName])-depth)/Owner.Scale;
				if(Math.Abs(offset)<=maxOffset)
				{
					foreach(Curve curve in curves)
					{
						if(table.Columns.Contains(curve.FieldName) && row[curve.FieldName]!=DBNull.Value)
						{
							// One line per curve whose field exists and is not null.
							info+=string.Format("\r\n{0}:{1}",curve.Name,row[curve.FieldName]);
						}
					}
					if(info!="")
					{
						// The key is prefixed with two decimals and an m, e.g. 100.00m, only when
						// some curve had a value.
						info=string.Format("{0:f2}m",row[VScaleFieldName])+info;
					}
				}

				if(info=="")
					info=null;
				return info;
			}
			catch
			{
			}
			return null;
		}
		#endregion
		#endregion // 绘制

		#region ----- 鼠标事件 -----
		/// <summary>
		/// 鼠标拾取
		/// </summary>
		/// <param name="point"></param>
		/// <returns></returns>
		public override PickupType Pickup(PointF point)
		{
			// Selection is cleared first, so a click outside the column deselects it.
			selectedCurve=null;
			IsSelected=false;
			
			RectangleF headerRect=new RectangleF(0,0,Width,Owner.CurrentHeaderHeight);
			RectangleF bodyRect=new RectangleF(0,Owner.CurrentHeaderHeight,Width,Owner.CurrentBodyHeight);
			
			if(headerRect.Contains(point))
			{
				if(this.curves.Count>0)
				{
					float perHeight=Owner.CurrentHeaderHeight/this.curves.Count;
					// Example header 30, 3 curves, y 25: perHeight 10, index 2.
					int index=Convert.ToInt32(Math.Floor(point.Y/perHeight));
					if(index>=0 && index<this.curves.Count)
						selectedCurve=(Curve)this.curves[index];
				}
							
				IsSelected=true;
				
				if(this.selectedCurve!=null)
					return PickupType.Curve;
				// Header is returned when the header is hit but no curve strip was found, such as
				// with no curves.
				return PickupType.Header;
			}
			else if(bodyRect.Contains(point))
			{
				IsSelected=true;

				return PickupType.Body;
			}
			return PickupType.None;
		}
		#endregion

		#region ----- Curve 集管理 -----
		#region AddCurve
		/// <summary>
		/// 添加一个曲线
		/// </summary>
		/// <param name="curve"></param>
		public void AddCurve(Curve curve)
		{
			curves.Add(curve);
		}
		#endregion

		#region RemoveCurve
		/// <summary>
		/// 移除一个曲线
		/// </summary>
		/// <param name="curve"></param>
		public void RemoveCurve(Curve curve)
		{
			// Clears the selection when the selected curve is removed, so the header stops
			// highlighting it.
			if(this.selectedCurve!=null && Object.ReferenceEquals(this.selectedCurve,curve))
				this.selectedCurve=null;
			curves.Remove(curve);
		}
		public void RemoveCurve(int index)
		{
			// Out-of-range indexes are ignored.
			if(index<0 || index>=curves.Count)
				return;
			if(this.selectedCurve!=null && this.curves.IndexOf(this.selectedCurve)==index)
				this.selectedCurve=null;
			curves.RemoveAt(index);
		}
		#endregion

		#region Clear
		/// <summary>
		/// 清空所有曲线
		/// </summary>
		public void Clear()
		{
			this.selectedCurve=null;
			curves.Clear();
		}
		#endregion
		#region GetCountOfCurve
		/// <summary>
		/// Counts curves bound to fieldName with an exact string comparison.
		/// </summary>
		public int GetCountOfCurve(string fieldName)
		{
			int count=0;
			foreach(Curve c in this.Curves)
			{
				if(c.FieldName==fieldName)
					count++;
			}
			return count;
		}
		#endregion

		#region DrawScaleLines
		/// <summary>
		/// 绘制刻度线
		/// </summary>
		/// <param name="g"></param>
		private void DrawScaleLines(Graphics g)
		{
			// Pens are refreshed from Owner on every draw so colour and style changes take effect.
			scaleLinePenH1.Color=Owner.HScaleLineColor1;
			scaleLinePenH1.DashStyle=Owner.HScaleLineStyle1;

			scaleLinePenH2.Color=Owner.HScaleLineColor2;
			scaleLinePenH2.DashStyle=Owner.HScaleLineStyle2;
			
			scaleLinePenV.Color=Owner.VScaleLineColor;
			scaleLinePenV.DashStyle=Owner.VScaleLineStyle;
			switch(coordinateType)
			{
				case CoordinateType.Linear:
					DrawLinearScaleLinesV(g);
					break;
				case CoordinateType.Logarithmic:
					DrawLogarithmicScaleLinesV(g);
					break;
			}
			
			DrawScaleLinesH(g);
		}

		/// <summary>
		/// 绘制刻度线V
		/// </summary>
		/// <param name="g"></param>
		private void DrawLinearScaleLinesV(Graphics g)
		{
			// Only the partCount - 1 interior lines are drawn; e.g. width 20 and partCount 5 gives
			// lines at 4, 8, 12 and 16.
			scaleLinePenV.Width=1.0f/g.DpiX;
			float interval=Width/partCount;
			for(int i=1;i<partCount;i++)
				g.DrawLine(scaleLinePenV,i*interval,0,i*interval,Owner.CurrentBodyHeight);
		}

		/// <summary>
		/// 绘制对数类型的刻度线V
		/// </summary>
		/// <param name="g"></param>
		private void DrawLogarithmicScaleLinesV(Graphics g)
		{
			// The first and last units are the bounds and are skipped. Example width 20, logs 0 to
			// 2: unit 10 gives x 10.
			float realWidth=Width/(this.rightLogValue-this.leftLogValue);
			for(int i=1;i<this.logLineUnits.Count-1;i++)
			{
				// 以10为底数的对数算法
				float offsetX=(Convert.ToSingle(Math.Log10((float)this.logLineUnits[i]))-this.leftLogValue)*realWidth;

				g.DrawLine(scaleLinePenV,offsetX,0,offsetX,Owner.CurrentBodyHeight);
			}
		}

		/// <summary>
		/// 绘制刻度线H
		/// </summary>
		/// <param name="g"></param>
		private void DrawScaleLinesH(Graphics g)
		{
			// no counts lines since the last major one; each KeyIntervalH2-th line uses the H2 pen
			// and restarts the count at 1.
			float interval=Owner.KeyIntervalH1/Owner.Scale;
			int no=Owner.CurrentHScaleLineNo;
			// A positive BodyCutHeight gets its own line, continuing the count from
			// Owner.CurrentHScaleLineNo.
			if(Owner.BodyCutHeight>0)
			{
				if(no==Owner.KeyIntervalH2)
				{
					g.DrawLine(scaleLinePenH2,0,Owner.BodyCutHeight,Width,Owner.BodyCutHeight);
					no=1;
				}
				else
				{
					g.DrawLine(scaleLinePenH1,0,Owner.BodyCutHeight,Width,Owner.BodyCutHeight);
					no++;
				}
			}

			// Lines start one interval after the cut and stop at the body height.
			float i=interval+Owner.BodyCutHeight;
			while(i<=Owner.CurrentBodyHeight)
			{
				if(no==Owner.KeyIntervalH2)
				{
					g.DrawLine(scaleLinePenH2,0,i,Width,i);
					no=1;
				}
				else
				{
					g.DrawLine(scaleLinePenH1,0,i,Width,i);
					no++;
				}
				i+=interval;
			}
		}
		#endregion
		#region ResetLogLineUnits()
		
		/// <summary>
		/// 根据左右值重置对数刻度的刻度线标记
		/// </summary>
		private void ResetLogLineUnits()
		{
			// 获取left和right中较大的那个属性，以便使得left总比right小
			float left,right;
			if(this.leftValue<this.rightValue)
			{
				left=this.leftValue;
				right=this.rightValue;
			}
			else
			{
				left=this.rightValue;
				right=this.leftValue;
			}
			// 清空
			this.logLineUnits.Clear();
			// 添加起始行
			this.logLineUnits.Add(left);
			
			// 第一个要显示的刻度线
			float defValue=left;
			// 小于左边界值的第一个10的次幂
			int lastPow=this.FloorLog10(left);
			// lastValue is the power of ten at or below left, rounded to its own decimals, e.g.
			// 0.1 for 0.25 or 10 for 25.
			float lastValue=0;
			if(left<1)
			{
				lastValue=Convert.ToSingle(Math.Round(Math.Pow(10,lastPow),-lastPow));
			}
			else
			{
				lastValue=Convert.ToSingle(Math.Round(Math.Pow(10,lastPow),0));
			}
			// 左边界值在它左边下界线之间的百分比
			float precent=left/lastValue;

			// 取precent的个位
			int unit=int.Parse(precent.ToString().Substring(0,1));

			//判断left是在小于1还是大于1
			string strLeft=left.ToString();
			int index;
			if(left<1)
			{
				// Counts zeros after the decimal point; a further tick is added only when left has
				// more than one significant digit, e.g. 0.25 gives 0.3 but 0.2 adds nothing.
				strLeft=strLeft.Substring(strLeft.IndexOf('.')+1);
				index=0;
				for(;index<strLeft.Length;index++)
				{
					if(strLeft[index]!='0')
						break;
				}
				//如果left相对于它conner线，比如4/10,只走了百分之4的路程，那么不需要显示4到10之间的刻度线，因此要求小于
				if(strLeft.Length>index+1)
				{
					// 取得下一个刻度线
					if(unit<9)
						precent=Convert.ToSingle(Math.Round(lastValue*(unit+1),-lastPow));
					else
					{
						// A leading digit of 9 rolls over to the next power, e.g. 0.95 gives 1,
						// and lastValue becomes 1.
						precent=Convert.ToSingle(Math.Round(lastValue*(unit+1),-lastPow-1));
						lastPow=this.FloorLog10(precent);
						if(precent<1)
							lastValue=Convert.ToSingle(Math.Round(Math.Pow(10,lastPow),-lastPow));
						else
							lastValue=Convert.ToSingle(Math.Round(Math.Pow(10,lastPow),0));
					}

					this.logLineUnits.Add(precent);
					defValue=precent;
				}
			}
			else
			{
				// Example left 25: lastValue 10, unit 2, 20 differs from 25, so tick 30 is added.
				precent=Convert.ToSingle(Math.Round(lastValue*unit,0));
				// 如果这个量精确的是10的次幂，那么*10..应该是precent的十倍，也就没什么好补充的了；否则
				if(precent!=left)
				{
					if(unit<9)
						precent=Convert.ToSingle(Math.Round(lastValue*(unit+1),0));
					else
					{
						// 取得下一个刻度线
						precent=Convert.ToSingle(Math.Round(lastValue*(unit+1),0));
						lastPow=this.FloorLog10(precent);
						lastValue=Convert.ToSingle(Math.Round(Math.Pow(10,lastPow),0));
					}

					this.logLineUnits.Add(precent);
					defValue=precent;
				}
			}

			// 循环添加s结尾的行
			float defValue2=defValue+lastValue;
			// Steps by the current power of ten, rounding each value so float sums do not drift.
			// Example left 1, right 100 gives 1, 2 to 9, 10, 20 to 90, 100.
			while(defValue2<right)
			{
				lastPow=this.FloorLog10(defValue2);
				if(defValue2<1)
				{
					defValue2=Convert.ToSingle(Math.Round(defValue2,-lastPow));
					lastValue=Convert.ToSingle(Math.Round(Math.Pow(10,lastPow),-lastPow));
				}
				else
				{
					defValue2=Convert.ToSingle(Math.Round(defValue2,0));
					lastValue=Convert.ToSingle(Math.Round(Math.Pow(10,lastPow),0));
				}
				this.logLineUnits.Add(defValue2);
				defValue2+=lastValue;
			}

			// 添加收尾行
			this.logLineUnits.Add(right);
		}
		/// <summary>
		/// Reads the power from the decimal text, e.g. 250 gives 2, 0.03 gives -2, and 1 gives 0.
		/// </summary>
		private int FloorLog10(float f)
		{
			string str=f.ToString();
			if(f<1)
			{
				str=str.Substring(str.IndexOf('.')+1);
				int index=0;
				for(;index<str.Length;index++)
				{
					if(str[index]!='0')
						break;
				}
				return -index-1;
			}
			else
			{
				int pos=str.IndexOf('.');
				if(pos==-1)
					return str.Length-1;
				return pos-1;
			}
		}

		#endregion

		#region ----- 线性和对数坐标之间的转换 -----
		#region LinearToLogarithmic()

		/// <summary>
		/// 线性-》对数 转换
		/// </summary>
		private void LinearToLogarithmic()
		{
			// Rebuilds the ticks and copies the column's bounds into every curve, since
			// logarithmic mode shares one scale.
			this.ResetLogLineUnits();
			foreach(Curve curve in this.curves)
			{
				curve.LeftValue=this.LeftValue;
				curve.RightValue=this.RightValue;
			}
		}
		#endregion

		#region LogarithmicToLinear()

		/// <summary>
		/// 对数-》线性 转换
		/// </summary>
		private void LogarithmicToLinear()
		{
			// Only the ticks are dropped; curves keep the bounds copied into them.
			logLineUnits.Clear();
		}

		#endregion	
		#endregion // 线性和对数坐标之间的转换
		
		#endregion //--- Curve 集管理



		#region ----- Curve Properties -----
		#region CoordinateType
		/// <summary>
		/// 值的轴线为线性/对数轴线
		/// </summary>
		public CoordinateType CoordinateType
		{
			get{return this.coordinateType;}
			set
			{
				CoordinateType oldValue=this.coordinateType;

				this.coordinateType=value;

				// Conversion runs only on an actual change; assigning the same type does nothing.
				if(oldValue==CoordinateType.Linear && this.coordinateType==CoordinateType.Logarithmic)
				{
					LinearToLogarithmic();
				}
				else if(oldValue==CoordinateType.Logarithmic && this.coordinateType==CoordinateType.Linear)
				{
					LogarithmicToLinear();
				}
			}
		}
		#endregion

		#region PartCount
		/// <summary>
		/// 等分刻度线数量
		/// </summary>
		public int PartCount
		{
			get{return this.partCount;}
			// No range check is made; DrawLinearScaleLinesV divides the width by this value.
			set{this.partCount=value;}
		}
		#endregion

		#region LeftValue
		/// <summary>
		/// 左值
		/// </summary>
		public float LeftValue
		{
			get{return this.leftValue;}
			set
			{	
				this.leftValue=value;
				// The log is recomputed in either mode, so LeftLogValue is ready for a later
				// switch to logarithmic.
				this.leftLogValue=Convert.ToSingle(Math.Log10(value));
				if(this.coordinateType==CoordinateType.Logarithmic)
				{
					foreach(Curve curve in this.curves)
						curve.LeftValue=value;
					// In logarithmic mode every curve takes the new bound and the ticks are
					// rebuilt.
					ResetLogLineUnits();
				}
			}
		}
		#endregion
		#region LeftLogValue
		public float LeftLogValue
		{
			get{return this.leftLogValue;}
		}
		#endregion
		#region RightValue
		/// <summary>
		/// 右值
		/// </summary>
		public float RightValue
		{
			get{return this.rightValue;}
			set
			{
				this.rightValue=value;
				// Same as LeftValue: log recomputed always, curves and ticks updated only in
				// logarithmic mode.
				this.rightLogValue=Convert.ToSingle(Math.Log10(value));
				if(this.coordinateType==CoordinateType.Logarithmic)
				{
					foreach(Curve curve in this.curves)
						curve.RightValue=value;
					ResetLogLineUnits();
				}
			}
		}
		#endregion
		#region RightLogValue
		public float RightLogValue
		{
			get{return this.rightLogValue;}
		}
		#endregion
		#endregion



		#region ----- Properties -----
		#region Curves
		/// <summary>
		/// 曲线集合
		/// </summary>
		public ArrayList Curves
		{
			// Returns the list itself, not a copy; GetValueInfo and GetCountOfCurve iterate
			// through it.
			get{return curves;}
		}
		#endregion

		#region SelectedCurve
		/// <summary>
		/// 选中的Curve
		/// </summary>
		public Curve SelectedCurve
		{
			// Read-only; set by Pickup and cleared by RemoveCurve and Clear.
			get{return this.selectedCurve;}
		}
		#endregion
		#endregion // Properties
	}
	#endregion
}
