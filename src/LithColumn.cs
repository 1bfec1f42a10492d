/*
 * Draws a lithology column for a comparison chart: a narrow left strip of color-name bands and, to
 * its right, one rectangle per depth interval between consecutive drawing rows, optionally filled
 * with the row's RGB color and overlaid with a lithology symbol and an oil-bearing symbol.
 * SetSourceTable loads a symbol group from the owner's data and caches the matching symbols in
 * symbolArrayList and symbolParentId; DrawLith looks lithology symbols up only in that cache, so
 * SetSourceTable must run before drawing for them to appear. SetDrawingRows widens the depth
 * window by one row on each side so intervals crossing the window edges are drawn. DrawBody fills
 * the strip through SetBackColor and then draws text and symbols through DrawLith, both rebuilding
 * the color bands from DrawingRows on every draw. All drawing is in millimetres, with vertical
 * positions taken from the owner's GetY.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Data;
using System.Globalization;
using System.ComponentModel;
using System.Threading;
using System.Runtime.Serialization;

using CsSymbolLibrary;
using CsSymbolLibrary.Style;


namespace GeoGraphLibrary.Comparison
{
	/// <summary>
	/// LithColumn class
	/// </summary>
	[Serializable]
	public class LithColumn : ColumnBase, ISerializable
	{
		/// <summary>
		/// Brush, font and centred StringFormat used only for the color-name text in the left
		/// strip; of the three, only the font is serialized.
		/// </summary>
		private SolidBrush brushColor=new SolidBrush(Color.Black);
		private Font fontColor=new Font("Arial",5,GraphicsUnit.Point);
		private StringFormat stringFormatColor=new StringFormat();

		/// <summary>
		/// 有符号面组群类对象
		/// </summary>
		private CsSymbolGroup group=new CsSymbolGroup();

		/// <summary>
		/// 符号高度，考出符号适合岩性柱宽度的情况
		/// </summary>
		private float symbolHeight=1.5f;

		/// <summary>
		/// 填充颜色
		/// </summary>
		private bool lithFillColor=false;

		/// <summary>
		/// 跨度小于该值，将按该值绘制
		/// </summary>
		private float intervalLith=2;

		/// <summary>
		/// 颜色字符串列宽度
		/// </summary>
		private float colorColumnWidth=4;

		/// <summary>
		/// Cache built by SelectedSymbol: one CsSymbol per distinct ID (compared
		/// case-insensitively) among the drawing rows, searched linearly by DrawLith with each
		/// row's yxdm.
		/// </summary>
		private ArrayList symbolArrayList=new ArrayList();
		/// <summary>
		/// Maps a cached symbol's ID to the identifier returned by the group search; DrawLith uses
		/// it to choose the symbol band height.
		/// </summary>
		private Hashtable symbolParentId=new Hashtable();

		/// <summary>
		/// 颜色字符串记录序列
		/// </summary>
		private ArrayList symbolColorString=new ArrayList();

		/// <summary>
		/// 颜色字符串矩形记录序列
		/// </summary>
		private ArrayList symbolColorRect=new ArrayList();

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="width"></param>
		public LithColumn( float width ):base(width)
		{	
			// Both alignments are centred so each color name sits in the middle of its band
			// rectangle.
			this.stringFormatColor.Alignment=StringAlignment.Center;
			this.stringFormatColor.LineAlignment=StringAlignment.Center;
		}

		#region ISerializable Members

		/// <summary>
		/// 反序列化构造函数
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		protected LithColumn( SerializationInfo info, StreamingContext context):base( info,context )
		{
			// Brush and StringFormat are not stored by GetObjectData, so they are rebuilt here;
			// the symbol group and cached lists are not stored either and stay empty until
			// SetSourceTable runs.
			brushColor=new SolidBrush(Color.Black);
			fontColor=( System.Drawing.Font ) info.GetValue( "Font",typeof( System.Drawing.Font ) );
			stringFormatColor=new StringFormat();
			stringFormatColor.Alignment=StringAlignment.Center;
			stringFormatColor.LineAlignment=StringAlignment.Center;

			// Keys must match those written in GetObjectData; a missing key makes the
			// SerializationInfo getter throw.
			symbolHeight=info.GetSingle("symbolHeight");
			intervalLith=info.GetSingle("intervalLith");
			colorColumnWidth=info.GetSingle("colorColumnWidth");
			lithFillColor=info.GetBoolean("lithFillColor");
		}

		/// <summary>
		/// 序列化类
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			
			// Base state is written first; the keys added below are read back by the protected
			// deserialization constructor.
			base.GetObjectData (info, context);

			 info.AddValue( "symbolHeight",symbolHeight );
			 info.AddValue( "lithFillColor",lithFillColor );
			 info.AddValue( "intervalLith",intervalLith );
			 info.AddValue( "colorColumnWidth",colorColumnWidth);
			 info.AddValue( "Font",this.fontColor);
		}

		#endregion

		/// <summary>
		/// 绘制图形
		/// </summary>
		/// <param name="g"></param>
		protected override void DrawBody(Graphics g)
		{	
			// The container saves transform, page unit and clip, so the header offset and clip set
			// here are undone by EndContainer and do not carry over to later drawing with g.
			System.Drawing.Drawing2D.GraphicsContainer gc=g.BeginContainer();
			//设置岩性柱坐标系以MM为单位
			g.PageUnit=GraphicsUnit.Millimeter;

			// With a header, the origin moves down by the owner's header height so body Y values
			// from GetY start below it.
			if( this.hasHeader )
			{	
				//岩性柱坐标系平移
				//变换世界坐标系
				g.TranslateTransform( 0, this.owner.CurrentHeaderHeight );					
			}
			
			//设置剪辑区
			g.SetClip( new RectangleF(0,0,this.Width,this.owner.CurrentBodyHeight),CombineMode.Replace );

			// Backgrounds go first so the color names and lines DrawLith writes in the strip land
			// on top of them.
			this.SetBackColor( g );

			// SetBackColor makes the same null check on its own, so only the symbol and text
			// drawing is guarded here.
			if(table!=null&&drawingRows!=null)
			{
				DrawLith(g);
			}	
			//恢复到绘制前状态	
			g.EndContainer( gc );
		}

		/// <summary>
		/// Draws the strip text and, for each interval between consecutive drawing rows plus one
		/// extra interval above the first row, a rectangle of width kd starting at
		/// colorColumnWidth. Values for each interval come from its lower row (drNext). Intervals
		/// up to intervalLith depth units get one rectangle; longer ones are split into equal
		/// sub-bands, each with its own symbols. An exception in a row, such as a bad RGB string or
		/// a missing column, is swallowed and only that interval is skipped.
		/// </summary>
		private void DrawLith( Graphics g)
		{
			//绘制分界线

			//设置符号区域
			if( this.colorColumnWidth>=this.Width)
			{
				// The clamp is written back to the field, so it persists. Example: Width 3 and
				// colorColumnWidth 4 give 0.6.
				this.colorColumnWidth=this.Width/5;
			}
			g.DrawLine( this.borderPen,this.colorColumnWidth,0,this.colorColumnWidth,this.owner.CurrentBodyHeight);

			if(Table==null||DrawingRows==null)return;

			Region symbolAreaR=new Region( new RectangleF(0,0,this.Width,this.owner.CurrentBodyHeight));		

			System.Drawing.Drawing2D.GraphicsContainer gc=g.BeginContainer();
			//设置岩性柱坐标系以MM为单位
			g.PageUnit=GraphicsUnit.Millimeter;
			
			//设置剪辑区
			g.SetClip( symbolAreaR,CombineMode.Replace );
			//绘制色层字符串
			if(this.colorColumnWidth!=0)
			{
				// Bands are recomputed from the current rows; symbolColorString and
				// symbolColorRect are parallel lists, so index i of one matches index i of the
				// other.
				this.SelectedColorString();
				for(int i=0;i<symbolColorString.Count;i++)
				{
					string str=(string)symbolColorString[i];
					RectangleF tR=(RectangleF)symbolColorRect[i];
					g.DrawString( str,this.fontColor,brushColor,tR,this.stringFormatColor );
					// Each band gets a thin line on its top edge; the last band also gets one on
					// its bottom edge so the strip is closed below.
					g.DrawLine(new Pen(new SolidBrush(Color.Black),1/g.DpiX) ,tR.X ,tR.Y,tR.X+tR.Width ,tR.Y );
					if(i==symbolColorString.Count-1)
					{
						g.DrawLine(new Pen(new SolidBrush(Color.Black),1/g.DpiX) ,tR.X ,tR.Y+tR.Height,tR.X+tR.Width ,tR.Y +tR.Height);
					}
				}
			}
			//绘制岩性符号
			for(int i=-1;i<this.DrawingRows.Length-1;i++)
			{
				// The loop starts at -1 to draw an extra interval above row 0, which needs rows 0
				// and 1; with a single row, DrawingRows[1] throws and the catch skips it.
				try
				{
					DataRow drNow=null;
					DataRow drNext=null;
					DataRow drNext1=null;

					if(i==-1)
					{
						drNow=drNext=this.DrawingRows[0] ;
						drNext1=this.DrawingRows[1];
					}
					else
					{
						drNow=this.DrawingRows[i] ;
						drNext=this.DrawingRows[i+1];
					}
					
					//获取颜色
					Color fillColor=Color.Transparent;
					//取岩性颜色
					string[] stringColor=null;
					// CURRGB is expected as three dot-separated integers such as 120.80.40; any
					// other number of parts leaves the fill transparent, and non-numeric parts
					// throw and skip the row.
					if(this.lithFillColor && drNext["CURRGB"]!=DBNull.Value)
					{
						stringColor=drNext["CURRGB"].ToString().Split('.') ;
						//如果有加颜色显示，并且颜色字符串符合有效性检验时，设置画刷颜色
						if(stringColor.Length==3)
						{			
							fillColor=Color.FromArgb(Convert.ToInt32(stringColor[0]),Convert.ToInt32(stringColor[1]),Convert.ToInt32(stringColor[2]));
						}					
					}
					SolidBrush brush=new SolidBrush(fillColor);

					// Depth span of the interval in VScaleFieldName units; for i == -1 it is the
					// span from row 0 to row 1, reused as the depth of the extra top interval.
					float scaleDiff=0;
					if(i==-1)
					{
						scaleDiff=Convert.ToSingle(drNext1[this.VScaleFieldName]) - Convert.ToSingle(drNow[this.VScaleFieldName]);
					}
					else
					{
						scaleDiff=Convert.ToSingle(drNext[this.VScaleFieldName]) - Convert.ToSingle(drNow[this.VScaleFieldName]);
					}

					float nowY=0;
					float nextY=owner.GetY(Convert.ToSingle(drNext[this.VScaleFieldName]));
					if(i==-1)
					{
						// For the first interval the top edge is set one depth step above row 0,
						// the depth difference converted by Scale as GetY does. Example: rows at
						// depth 100 and 102 give scaleDiff 2, so at Scale 0.5 the top sits 4 mm
						// above row 0's Y.
						nowY = nextY - scaleDiff/owner.Scale;
					}
					else
					{
						nowY=owner.GetY(Convert.ToSingle(drNow[this.VScaleFieldName]));
					}       
		
					string identifier="";
					CsSymbol symbol=null;
					CsSymbol oilSymbol=null;

					// Matching is case-insensitive and only against the cache; if yxdm matches
					// nothing, symbol stays null and identifier stays empty, which gives the 1.2
					// height below.
					for(int j=0;j<this.symbolArrayList.Count;j++)
					{
						if(((CsSymbol)this.symbolArrayList[j]).ID.ToLower().CompareTo(drNext["yxdm"].ToString().ToLower())==0)
						{
							symbol=(CsSymbol)this.symbolArrayList[j];
							identifier=(string)this.symbolParentId[symbol.ID];
							break;
						}
					}
					
					// The oil symbol is looked up directly in the group for each row, not taken
					// from the cache.
					if(drNext["hyjb"]!=DBNull.Value)
					{
						//取含油气性符号
						oilSymbol=group.SearchOilSymbol( drNext["hyjb"].ToString());
					}
				
					// The identifier picks the band height. symbolHeight is reassigned on every
					// row, so after drawing the field holds the value for the last row processed.
					switch(identifier)
					{
						case(""):
							symbolHeight=1.2F;
							break;
						//如果是等厚的，矩形符号，符号高度设置小一点
						case("SY2213"):
							symbolHeight=0.8F;
							break;
							//地层分界线符号高度
						case("SY2214"):
							symbolHeight=1.2F;
							break;
						case("SY25"):
							symbolHeight=1.2F;
							break;
						default:
							symbolHeight=1.5F;
							break;
					}

					//取绘制符号的矩形区域,该区域要比整个岩性柱区域小，并且直接与上下一个面符号接触

					RectangleF symbolR=new RectangleF(colorColumnWidth,nowY
						,Convert.ToSingle(drNext["kd"]),(nextY-nowY));

					// Intervals no deeper than intervalLith get a single rectangle; deeper ones go
					// to the else branch and are split.
					if(scaleDiff<=this.intervalLith)
					{
						g.FillRectangle(brush,symbolR.X,symbolR.Y,symbolR.Width,symbolR.Height);
						g.DrawRectangle(new Pen(Color.Black,1/g.DpiX),symbolR.X,symbolR.Y,Convert.ToSingle(drNext["kd"]),symbolR.Height);
						//按最小间隔绘制
						if(nextY-nowY<=symbolHeight)
						{
							// An interval no taller than symbolHeight uses its whole height for
							// the symbol band; otherwise a band of symbolHeight is centred.
							// Example: nowY 10, nextY 16 and symbolHeight 1.5 give a band from
							// 12.25 to 13.75.
							symbolR=new RectangleF(colorColumnWidth,nowY
								,Convert.ToSingle(drNext["kd"])
								,nextY-nowY);
						}
						else
						{
							symbolR=new RectangleF(colorColumnWidth,nowY+(nextY-nowY-this.symbolHeight)/2
								,Convert.ToSingle(drNext["kd"]),this.symbolHeight);
						}

						if(symbol!=null)
						{
							//设置图元坐标系
							System.Drawing.Drawing2D.GraphicsContainer gcSymbol=g.BeginContainer();

							//以页面为单位
							float scaleValueFixWidth = symbolR.Width/ symbol.CanvasSize.Width;
							// Factors fit the symbol canvas into width kd and height symbolHeight,
							// and the smaller one is kept so uniform scaling fits both. Example:
							// kd 10 over canvas width 20 gives 0.5, and 1.5 over canvas height 5
							// gives 0.3, so 0.3 is used.
							float scaleValueFixHeight= symbolHeight / symbol.CanvasSize.Height; 
							float scaleValue;
							if(scaleValueFixWidth>scaleValueFixHeight)
							{
								scaleValue=scaleValueFixHeight;
							}
							else
							{
								scaleValue=scaleValueFixWidth;
							}

							// Page unit and anti-aliasing are set inside the nested container, so
							// they end with its EndContainer.
							g.PageUnit=GraphicsUnit.Millimeter;
							g.SmoothingMode=System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

							//切换坐标系
							g.TranslateTransform( colorColumnWidth,symbolR.Y);	

							//根据符号设置属性设置图元比例因子
							if(symbol.HorizontalIntervalEqual)
							{
								// HorizontalIntervalEqual symbols were re-spaced to the column
								// width in SelectedSymbol and keep their aspect ratio; other
								// symbols are stretched separately to width and height.
								g.ScaleTransform(scaleValue,scaleValue);
							}
							else
							{
								g.ScaleTransform(scaleValueFixWidth,scaleValueFixHeight);
							}

							//绘制符号
							symbol.Draw(g);
							//恢复坐标系
							g.EndContainer( gcSymbol );
						}

						if(oilSymbol!=null)
						{
							//设置图元坐标系
							System.Drawing.Drawing2D.GraphicsContainer gcSymbol=g.BeginContainer();

							// The oil symbol's height is capped at the band height, so in a band
							// thinner than symbolHeight it shrinks to fit; it is always scaled
							// uniformly.
							float limitY=0;
							if( symbolHeight < symbolR.Height )
							{
								limitY=symbolHeight;
							}
							else
							{
								limitY=symbolR.Height;
							}

							//以页面为单位
							float scaleValueFixWidth = symbolR.Width/ oilSymbol.CanvasSize.Width;
							float scaleValueFixHeight= limitY / oilSymbol.CanvasSize.Height;           
				

							float scaleValue;
							if(scaleValueFixWidth>scaleValueFixHeight)
							{
								scaleValue=scaleValueFixHeight;
							}
							else
							{
								scaleValue=scaleValueFixWidth;
							}

							g.PageUnit=GraphicsUnit.Millimeter;
							g.SmoothingMode=System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

							//切换坐标系
							g.TranslateTransform( colorColumnWidth,symbolR.Y);	

							//根据符号设置属性设置图元比例因子
							g.ScaleTransform(scaleValue,scaleValue);

							//绘制符号
							oilSymbol.Draw(g);
							//恢复坐标系
							g.EndContainer( gcSymbol );
						}
					}
					else
					{	 
						//根据深度的间隔值绘制岩性
						int valueInterval=1;
						// Example: scaleDiff 5 and intervalLith 2 give 3 sub-bands, and an
						// interval 15 mm tall gives adjoinHeight 5. Rounding to two decimals can
						// leave the last sub-band ending slightly off the next row's Y.
						valueInterval=(int)Math.Ceiling(scaleDiff/this.intervalLith);

						float adjoinHeight=(float)Math.Round((nextY-nowY)/valueInterval,2);

						for(int k=0;k<valueInterval;k++)
						{
							symbolR=new RectangleF(colorColumnWidth,nowY+adjoinHeight*k
								,Convert.ToSingle(drNext["kd"]),adjoinHeight);
					
							g.FillRectangle(brush,symbolR.X,symbolR.Y,symbolR.Width,symbolR.Height);
							g.DrawRectangle(new Pen(Color.Black,1/g.DpiX),symbolR.X,symbolR.Y,Convert.ToSingle(drNext["kd"]),symbolR.Height);

							//按最小间隔绘制
							if(adjoinHeight<=symbolHeight)
							{
								// A sub-band no taller than symbolHeight gets a band of the full
								// symbolHeight at its top, which can extend past the sub-band;
								// taller sub-bands get a centred band.
								symbolR=new RectangleF(colorColumnWidth,nowY+adjoinHeight*k
									,Convert.ToSingle(drNext["kd"])
									,this.symbolHeight);
							}
							else
							{
								symbolR=new RectangleF(colorColumnWidth,nowY+adjoinHeight*k+(adjoinHeight-this.symbolHeight)/2
									,Convert.ToSingle(drNext["kd"]),this.symbolHeight);
							}

							// Same scaling as in the single-rectangle branch, applied to each
							// sub-band at its own Y.
							if(symbol!=null)
							{
								//设置图元坐标系
								System.Drawing.Drawing2D.GraphicsContainer gcSymbol=g.BeginContainer();

								//以页面为单位
								float scaleValueFixWidth = symbolR.Width/ symbol.CanvasSize.Width;
								float scaleValueFixHeight= symbolHeight / symbol.CanvasSize.Height; 
				

								float scaleValue;
								if(scaleValueFixWidth>scaleValueFixHeight)
								{
									scaleValue=scaleValueFixHeight;
								}
								else
								{
									scaleValue=scaleValueFixWidth;
								}
								g.PageUnit=GraphicsUnit.Millimeter;
								g.SmoothingMode=System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

								//切换坐标系
								g.TranslateTransform( colorColumnWidth,symbolR.Y);	

								//根据符号设置属性设置图元比例因子
								if(symbol.HorizontalIntervalEqual)
								{
									g.ScaleTransform(scaleValue,scaleValue);
								}
								else
								{
									g.ScaleTransform(scaleValueFixWidth,scaleValueFixHeight);
								}

								//绘制符号
								symbol.Draw(g);
								//恢复坐标系
								g.EndContainer( gcSymbol );
							}

							// The oil symbol is drawn in each sub-band with the same capped height
							// and uniform scaling as above.
							if(oilSymbol!=null)
							{
								//设置图元坐标系
								System.Drawing.Drawing2D.GraphicsContainer gcSymbol=g.BeginContainer();
								float limitY=0;
								if( symbolHeight < symbolR.Height )
								{
									limitY=symbolHeight;
								}
								else
								{
									limitY=symbolR.Height;
								}

								//以页面为单位
								float scaleValueFixWidth = symbolR.Width/ oilSymbol.CanvasSize.Width;
								float scaleValueFixHeight= limitY	 / oilSymbol.CanvasSize.Height;           
				       
								float scaleValue;
								if(scaleValueFixWidth>scaleValueFixHeight)
								{
									scaleValue=scaleValueFixHeight;
								}
								else
								{
									scaleValue=scaleValueFixWidth;
								}
								g.PageUnit=GraphicsUnit.Millimeter;
								g.SmoothingMode=System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

								//切换坐标系
								g.TranslateTransform( colorColumnWidth,symbolR.Y);	

								//根据符号设置属性设置图元比例因子
								g.ScaleTransform(scaleValue,scaleValue);

								//绘制符号
								oilSymbol.Draw(g);
								//恢复坐标系
								g.EndContainer( gcSymbol );
							}
						}
					}
				}
				catch{}					
			}
			// Closes the container opened after the separator line, restoring the clip and unit of
			// DrawBody's container.
			g.EndContainer( gc );
			
		}

		/// <summary>
		/// 重写SetSourceTable方法
		/// 防止父类的同类函数屏蔽此方法
		/// </summary>
		public override void SetSourceTable()
		{
			base.SetSourceTable();
			// The owner returns a table whose first row's first cell holds the serialized symbol
			// group as bytes; a null or empty table clears the group. SelectedSymbol then rebuilds
			// the symbol cache that DrawLith depends on.
			DataTable dt=owner.RetrieveDataTable( this,this.AdditionalData );
			if(dt!=null&&dt.Rows.Count>0)
			{
				byte[] data=(byte[]) dt.Rows[0][0] ;	
				group.Deserialize(data,null);
			}
			else
			{
				group.ClearAll();
			}
			this.SelectedSymbol();
		}

		/// <summary>
		/// 重置记录集合
		/// 将高程(地层分界面线模型的测点深度)边界外数据去除
		/// </summary>
		/// <param name="start"></param>
		/// <param name="end"></param>
		public override void SetDrawingRows (float start, float end) 
		{
			// The first call sets rows for the requested window; the bounds are then widened to
			// the nearest row strictly outside each end and applied again. Example: rows at depth
			// 98, 101, 104 and 107 with start 100 and end 105 become start 98 and end 107, so the
			// intervals crossing both edges are drawn and clipped.
			base.SetDrawingRows( start, end);
			if(this.table!=null)
			{

				// InvariantCulture keeps the decimal point a dot in the filter expression; results
				// sort ascending by the depth field, so the last row below start is the nearest
				// one.
				DataRow[] rows=table.Select(string.Format(CultureInfo.InvariantCulture,"{0} < {1}",this.VScaleFieldName,start),this.VScaleFieldName);
				if(rows.Length>0)
				{
					start=Convert.ToSingle(rows[rows.Length-1][this.VScaleFieldName]);
				}
				rows=table.Select(string.Format(CultureInfo.InvariantCulture,"{0} > {1}",this.VScaleFieldName,end),this.VScaleFieldName);
				if(rows.Length>0)
				{
					end=Convert.ToSingle(rows[0][this.VScaleFieldName]);
				}
				base.SetDrawingRows (start, end);
			}
		}

		#region 生成颜色程序
		/// <summary>
		/// 根据颜色字符串获取颜色试图对象
		/// 并将有无有色颜色试图区分
		/// 目前的色谱素材来源于SY/T5130-1995录井资料图版编绘规范表1
		/// </summary>
		/// <param name="ysmc"></param>
		/// <returns></returns>
		private Color GetLithColor(string ysmc)
		{
			//颜色无色类型
			Color tColor=Color.Transparent;

			// Maps a color name from the ysdm column to a fill color. Names in one family share
			// one RGB, and any unlisted name, including the 间断层 label used for empty rows, falls
			// to the default at the end.
			Color tDefaultWhiteColor=Color.FromArgb(253,255,255);
			Color tDefaultGrayColor=Color.FromArgb(102,102,102);
			Color tDefaultBlackColor=Color.FromArgb(0,0,0);


			switch(ysmc)
			{
				case("深白色"):
				case("浅白色"):
				case("白土色"):
				case("白绿色"):
				case("白黄色"):
				case("白色"):
					tColor= tDefaultWhiteColor;
					break;
				//灰色		
				case("浅灰绿色"):
				case("深灰蓝色"):
				case("深灰绿色"):
				case("深灰色"):
				case("灰白色"):
				case("灰黄色"):
				case("灰绿色"):
				case("灰色"):
					tColor=tDefaultGrayColor;
					break;
				//黑色

				case("褐黑色"):
				case("黑色"):
					tColor=tDefaultBlackColor;
					break;
          
				//红色

                
				case("浅红色"):
				case("深红色"):
				case("杂色"):	
				case("红色"):
					tColor=Color.FromArgb(255,0,0);
					break;
				//黄色

				case("黄色"):
					tColor=Color.FromArgb(255,255,0);
                    break;
                //绿色
				case("绿色"):
				case("紫绿色"):
				case("深绿色"):
				case("浅绿色"):
				case("杂色(红绿)"):
				case("杂色(绿褐)"):
				case("杂色(棕绿)"):
				case("红绿杂色"):
				case("绿褐杂色"):
				case("棕绿杂色"):
					tColor=Color.FromArgb(0,255,0);
					break;
                
				//蓝色
				case("浅蓝色"):
				case("深蓝色"):
				case("紫蓝色"):
				case("蓝色"):
					tColor=Color.FromArgb(0,0,255);
					break;
				case("浅紫色"):
				case("紫色"):
				case("深紫色"):
					tColor=Color.FromArgb(255,0,255);
					break;
				//褐色
				case("浅灰褐色"):
				case("浅褐绿色"):
				case("褐白色"):
				case("褐红色"):
				case("褐黄色"):
				case("褐绿色"):
				case("褐色"):
				case("灰棕色"):
				case("杂色(灰绿)"):
				case("深棕色"):
				case("浅棕色"):
				case("灰绿杂色"):
				case("暗色"):
					tColor=Color.FromArgb(102,51,0);
					break;
				//墨绿		
				case("暗紫色"):
				case("蓝绿色"):
				case("兰绿色"):
				case("浅墨绿色"):
				case("墨绿色"):
					tColor=Color.FromArgb(0,51,102);
					break;
				case("黑紫色"):
				case("深黑色"):
				case("杂色(绿黑)"):
				case("红黑色"):
				case("深棕绿色"):
				case("深墨绿色"):
					tColor=Color.FromArgb(120,120,120);
					break;
				case("白紫色"):
				case("灰紫色"):
				case("棕白色"):
				case("杂色(紫)"):
				case("杂色(棕)"):
				case("紫白色"):
				case("紫黄色"):
				case("紫灰色"):
				case("紫棕色"):						
				case("杂色(紫白)"):
					tColor=Color.FromArgb(153,51,102);
					break;
				case("白棕色"):
					tColor=Color.FromArgb(204,138,138);
					break;
				case("西瓜色"):
				case("橙色"):
					tColor=Color.FromArgb(255,102,0);
					break;
				case("白褐色"):
				case("白粉色"):
					tColor=Color.FromArgb(255,204,153);
					break;
				case("粉色"):
					tColor=Color.FromArgb(255,255,153);
					break;
				default:
					tColor=Color.FromArgb(81,40,40);
					break;
				
			}

			return tColor;
		}

		/// <summary>
		/// 按颜色字符串填充颜色字符列的底色，DrawLith再在其上写出颜色名称
		/// </summary>
		/// <param name="g"></param>
		private void SetBackColor( Graphics g )
		{
			if(Table==null||DrawingRows==null)return;

			// SelectedColorString rebuilds the bands before each fill, so the rectangles follow
			// the current rows and GetY mapping.
			this.SelectedColorString();
			for(int i=0;i<symbolColorString.Count;i++)
			{
				g.FillRectangle( new SolidBrush(GetLithColor((string)symbolColorString[i])),(RectangleF)symbolColorRect[i] );
			}
		}

		#endregion	

		/// <summary>
		/// 从面库中提取符合表数据的面
		/// 前提为面库已读取完整(数据库修改处理时可能会有内存数据和数据库数据不统一的情况，需要检验)
		/// </summary>
		private void SelectedSymbol()
		{
			//岩性柱基类 提供前后画图数据
			if(Table==null||DrawingRows==null)return;
			//记录面ID,检测词表中符号ID是否已经存在，不存在才增加，试图准确
			this.symbolArrayList.Clear();
			// Both caches are rebuilt from scratch on every call.
			this.symbolParentId.Clear();

			for(int i=0;i<this.DrawingRows.Length;i++)
			{
				bool findFlag=false;
				try
				{
					DataRow dr=this.DrawingRows[i];
					string identifier="";
					// SearchSymbol returns the symbol for the row's yxdm and sets identifier by
					// ref; the switch then sets symbolHeight because the re-spacing below scales
					// by it.
					CsSymbol symbol=group.SearchSymbol( dr["yxdm"].ToString(),ref identifier );
					//判断有效性

					switch(identifier)
					{
						case(""):
							symbolHeight=1.2F;
							break;
						//如果是等厚的，矩形符号，符号高度设置小一点
						case("SY2213"):
							symbolHeight=0.8F;
							break;
							//地层分界线符号高度
						case("SY2214"):
							symbolHeight=1.2F;
							break;
						case("SY25"):
							symbolHeight=1.2F;
							break;
						default:
							symbolHeight=1.5F;
							break;
					}

					if(symbol!=null)
					{
						for(int j=0;j<this.symbolArrayList.Count;j++)
						{
							// Duplicate IDs, compared case-insensitively, are skipped so each
							// symbol is re-spaced and cached once; this also keeps the
							// Hashtable.Add below from meeting an existing key.
							if(((CsSymbol)this.symbolArrayList[j]).ID.ToLower().CompareTo(symbol.ID.ToLower())==0)
							{
								findFlag=true;
								break;
							}
						}	
					}


					if(findFlag)continue;

					//根据程序修改符号属性
					//如果选中符号本身为统一符合等记符号，试按照实例化线符号处理
					//否则原意义不变

					if(symbol!=null)
					{
						// The smaller of the height factor (symbolHeight over canvas height) and
						// width factor (kd over canvas width) is used, and kd divided by it gives
						// the width in canvas units over which SymbolMakeSpacingEqualH spreads the
						// entities. Example: kd 10, canvas 20 by 5 and symbolHeight 1.5 give
						// ScaleH 0.3 and ScaleW 0.5, so the entities are spread over 10 / 0.3,
						// about 33.3 units.
						if( symbol.HorizontalIntervalEqual )
						{
							//符号外接矩形
							RectangleF symbolCanvasSize=new RectangleF(0,0,symbol.CanvasSize.Width,symbol.CanvasSize.Height);

							//岩性柱外宽
							float colWidth= Convert.ToSingle(dr["kd"]);

							//获取比例因子，取<=1的
							//高度上的比例因子
							float ScaleH=this.symbolHeight / symbolCanvasSize.Height;	
							//宽度上的比例因子
							float ScaleW=colWidth / symbolCanvasSize.Width;
							//针对单个岩性柱的显示位置，均分水平方向上所有的图元
							//实例化处理的对象为符号复件
							CsEntityCollection csEntitiesH=null;
				
							//使用宽度之上符号比例因子
							if(ScaleH<ScaleW)
							{
								float symbolWidth=colWidth / ScaleH;
								csEntitiesH= symbol.SymbolMakeSpacingEqualH( symbol.Entities,symbolWidth);
							}
							else
							{
								float symbolWidth=colWidth / ScaleW;
								csEntitiesH= symbol.SymbolMakeSpacingEqualH( symbol.Entities,symbolWidth);						
							}

							//删除复件的所有内容,做实例处理
							symbol.Entities.Clear();
							//将实例化产生的图元逐一添加
							foreach(CsEntity csEntityTemp in csEntitiesH)
							{
								// The returned symbol's own entity list is replaced by the
								// re-spaced entities.
								symbol.Entities.Add(csEntityTemp);
							}
						
							//添加实例化后的符号
							this.symbolArrayList.Add(symbol);						
							this.symbolParentId.Add(symbol.ID,identifier);

						}
						else
						{
							this.symbolArrayList.Add(symbol);
							this.symbolParentId.Add(symbol.ID,identifier);
						}
					}

				}
				catch(ThreadAbortException){break;}
				catch{}
			}
		}
		/// <summary>
		/// 提取字符创类数据
		/// </summary>
		private void SelectedColorString()
		{
			//颜色符号 检验时使用
			if(Table==null||DrawingRows==null)return;

			//清除记录数据
			this.symbolColorString.Clear();
			this.symbolColorRect.Clear();

			// Uses the same Width/5 clamp as DrawLith, but does not write it back.
			float tOffsetWidth=this.colorColumnWidth;
			if(this.colorColumnWidth>=this.Width)
			{
				tOffsetWidth=this.Width/5;
			}


			string now="";
			string next="";
			float nowY=0;
			float nextY=0;
			float topY=0;
			RectangleF layRectangleF=RectangleF.Empty;			

			// Adjacent intervals with the same ysdm merge into one band; each interval's color
			// comes from its lower row. Example: rows at Y 0, 10, 20 and 30 whose rows 1 to 3 hold
			// A, A and B give band A from 0 to 20 and band B from 20 to 30. Fewer than two rows
			// give no bands, and the extra interval DrawLith draws above row 0 has none.
			for(int i=0;i<this.DrawingRows.Length-1;i++)
			{
				try
				{		
					DataRow drNow=this.DrawingRows[i];
					DataRow drNext=this.DrawingRows[i+1];
					nowY=owner.GetY(Convert.ToSingle(drNow[this.VScaleFieldName]));
					nextY=owner.GetY(Convert.ToSingle(drNext[this.VScaleFieldName]));

					if(i==0)
					{
						//获取颜色
						topY=nowY;
						if(drNext["ysdm"]!=DBNull.Value)
						{
							now=drNext["ysdm"].ToString();
						}
						else
						{
							now="间断层";
						}
					}
						
					if(drNext["ysdm"]!=DBNull.Value)
					{
						next=drNext["ysdm"].ToString();
					}
					else
					{
						next="间断层";
					}
					// When the color changes, the finished band runs from topY to the current
					// row's Y, and a new band starts there.
					if(string.Compare(now,next)!=0)
					{
						//绘制前一记录表中db中ycdm[]数据
						this.symbolColorString.Add(now);
						layRectangleF=new RectangleF(0,topY,tOffsetWidth,nowY-topY);
						this.symbolColorRect.Add(layRectangleF);

						topY=nowY;
						if(drNext["ysdm"]!=DBNull.Value)
						{
							now=drNext["ysdm"].ToString();
						}
						else
						{
							now="间断层";
						}
					}
					// The last pair closes the open band at the final row's Y.
					if(i==this.DrawingRows.Length-2)
					{
						this.symbolColorString.Add(now);
						layRectangleF=new RectangleF(0,topY,tOffsetWidth,nextY-topY);
						this.symbolColorRect.Add(layRectangleF);
					}				
				}
				catch(ThreadAbortException){break;}
				catch{}
			}
		}

		#region 属性

		/// <summary>
		/// 符号行高度
		/// 符号高度是由用户配置决定的，不能在程序中在单位固定
		/// </summary>
		[Browsable( true ),
		Category( "表格设置" ),
		Description( "岩性符号行高度" ),
		DefaultValue( 100 ),DisplayName("岩性符号行高")]
		public float symHeight
		{
			get
			{
				return this.symbolHeight;
			}
			set
			{
				// The stored value is replaced by DrawLith and SelectedSymbol from each row's
				// symbol identifier.
				this.symbolHeight=value;
			}
		}
		/// <summary>
		/// 是否填充颜色
		/// </summary>
		[Browsable( true ),
		Category( "岩性柱设置" ),
		DefaultValue( false ),Description( "是否填充岩性符号的颜色,默认为false" ),DisplayName("填充颜色显示")]
		public bool LithFillColor
		{
			get
			{
				return this.lithFillColor;
			}
			set
			{
				// When false, DrawLith fills every rectangle with a transparent brush and ignores
				// CURRGB.
				this.lithFillColor=value;
			}
		}

		/// <summary>
		/// 计算岩性符号个数间隔
		/// 符号高度是由用户配置决定的，不能在程序中在单位固定
		/// </summary>
		[Browsable( true ),
		Category( "岩性柱设置" ),
		DefaultValue( 2 ),Description( "计算岩性符号个数,值越大符号就越密(设小了重绘时间会增大)" ),DisplayName("岩性符号行高")]
		public float IntervalLith
		{
			get
			{
				return this.intervalLith;
			}
			set
			{
				// DrawLith uses this both as the depth threshold for splitting an interval and as
				// the depth covered by each sub-band.
				this.intervalLith=value;
			}
		}
		/// <summary>
		/// 字符显示列宽度
		/// </summary>
		[Browsable( true ),
		Category( "岩性柱设置" ),
		DefaultValue( 4 ),Description( "岩性柱字符显示列宽度" ),DisplayName("字符显示列宽度")]
		public float ColorColumnWidth
		{
			get
			{
				return this.colorColumnWidth;
			}
			set
			{
				// A value not less than Width is reduced to Width/5 and stored on the next
				// DrawLith call.
				this.colorColumnWidth=value;
			}
		}

		/// <summary>
		/// 色层字符显示字体
		/// </summary>
		[Browsable( false )]
		public  Font ColorTextFont
		{
			get
			{
				return this.fontColor;
			}
			set
			{
				// Serialized by GetObjectData under the key Font.
				this.fontColor=value;
			}
		}

		/// <summary>
		/// 岩性柱宽度
		/// </summary>
		[Browsable( true ),
		Category( "岩性柱设置" ),
		DefaultValue( 5 ),Description( "设置岩性柱的字符列以外的宽度" ), DisplayName("列宽")]
		public decimal LithCurveWidth
		{
			get
			{
				// Width of the symbol area: total Width minus the color strip. Example: Width 9
				// and colorColumnWidth 4 give 5.
				return Convert.ToDecimal(this.Width-this.colorColumnWidth);
			}
			set
			{
				// The setter keeps the strip width and resizes the whole column around it.
				this.Width=Convert.ToSingle(value)+this.colorColumnWidth;
			}
		}
		#endregion
	}
}
