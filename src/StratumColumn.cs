/*
 * Draws a stratum column: for each row the text in the highest-indexed non-empty column among
 * columns 0 to 5 is split into pieces and stacked evenly between two boundary lines. The bottom
 * comes from "dcdjsd" and the top is that value minus "dcdchd", both passed through owner.GetY.
 * SetDrawingRows ignores the requested range and takes every row of the table. Only base state is
 * serialized, so the deserialization constructor rebuilds the brush, font and centred format.
 */
using System;
using System.Data;
using System.Drawing;
using System.Collections;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Text;

namespace GeoGraphLibrary.Comparison
{
	[Serializable]
	public class StratumColumn : ColumnBase
	{
		// brushes
		SolidBrush brushStratum = new SolidBrush(Color.Black);

		// fonts
		Font fontStratum = new Font("Arial",9,GraphicsUnit.Point);

		// string formats
		StringFormat stringFormatStratum = new StringFormat();

		#region 构造函数
		public StratumColumn(float width):base(width)
		{
			stringFormatStratum.Alignment = StringAlignment.Center;
			stringFormatStratum.LineAlignment = StringAlignment.Center;
		}

		protected StratumColumn(SerializationInfo info,StreamingContext context):base(info,context)
		{
			brushStratum = new SolidBrush(Color.Black);
			
			// fonts
			fontStratum = new Font("Arial",9,GraphicsUnit.Point);
			
			// string formats
			stringFormatStratum = new StringFormat();
			stringFormatStratum.Alignment = StringAlignment.Center;
			stringFormatStratum.LineAlignment = StringAlignment.Center;
		}
		
		public override void GetObjectData(SerializationInfo info,StreamingContext context)
		{
			base.GetObjectData(info,context);
		}
		#endregion

		#region 绘制地层
		/// <summary>
		/// 绘制地层
		/// </summary>
		protected override void DrawBody(Graphics g)
		{
			GraphicsContainer container = g.BeginContainer();
			g.PageUnit = GraphicsUnit.Millimeter;
			
			if (hasHeader)
			{
				g.TranslateTransform(0,owner.CurrentHeaderHeight);
			}
		
			g.SetClip(new RectangleF(0, 0, Width, owner.CurrentBodyHeight));


			if(this.table != null && drawingRows != null)
			{								
				//绘制地层列
				DrawStratum(g);
			}

			g.EndContainer(container);
		}

		/// <summary>
		/// 绘制地层
		/// </summary>
		/// <param name="g"></param>
		private void DrawStratum(Graphics g)
		{
			if(Table == null || DrawingRows == null)
			{
				return;
			}
			for(int i=0;i<DrawingRows.Length;i++)
			{
				try
				{
					DataRow row = DrawingRows[i];
					string sta = "";
					// Scans from column 5 down, so with columns 0..5 holding "A", "B" and four
					// empties the text is "B".
					for(int j= 5;j>=0;j--)
					{						
							
						if(row[j] != DBNull.Value && row[j].ToString().Length != 0)							
						{							
								
							sta = row[j].ToString();							
							break;							
						}	
					}

					
				
					
					// A DBNull depth becomes an empty string, which Convert.ToSingle rejects, so
					// the catch below skips the row.
					float bottom_depth = Convert.ToSingle(row["dcdjsd"].ToString());
					float top_depth;
					float thickness = Convert.ToSingle(row["dcdchd"].ToString());

					top_depth = bottom_depth - thickness;
				
					float start = owner.GetY(top_depth);
					float end = owner.GetY(bottom_depth);

                    Pen pen = new Pen(Color.Black,1/g.DpiX);
					ArrayList chs = new ArrayList();

					if(sta.Length>0)
					{					
						
						string sub = "";
						char[] ch_arry = sta.ToCharArray();
						// Characters below 256 are grouped into runs, and every other character
						// becomes its own piece, e.g. "Ab中文" gives "Ab", "中", "文".
						for(int n=0;n<sta.Length ;n++)
						{
							
							if(ch_arry[n] < 256)
							{
								sub = sub + ch_arry[n].ToString();
							}
							else
							{
								if(sub.Length != 0)
								{
									chs.Add(sub);
									sub = "";
								}
								chs.Add(ch_arry[n].ToString());
							}
							
							
						}

						if(sub.Length != 0) 
						{
							
							chs.Add(sub);
							sub = "";
						}
					}

					

					// The inner container resets the clip to the column body for this row only and
					// is closed at the end of the try.
					Region result = new Region(new RectangleF(0,0,this.Width,owner.CurrentBodyHeight));
					GraphicsContainer container = g.BeginContainer();
					g.PageUnit = GraphicsUnit.Millimeter;
					g.SetClip(result,CombineMode.Replace);

					g.DrawLine(pen,new PointF(0,start),new PointF(Width,start));
					
					g.DrawLine(pen,new PointF(0,end),new PointF(Width,end));
						
					

					

					int chs_length = chs.Count;
					if(chs_length !=0)
					{
						// E.g. start 10, end 40 and three pieces give each_length 10 and boxes at
						// 10, 20 and 30.
						float each_length = (end-start)/chs_length;
					

						for(int ii=0;ii<chs_length;ii++)
						{
							RectangleF result_draw = RectangleF.Empty;
							if(ii<chs_length-1)
							{
								result_draw = new RectangleF(0,start+each_length*ii,Width,each_length);
							}
							else if(ii==chs_length-1)
							{
								// The last box takes whatever height remains so the pieces end
								// exactly at end.
								result_draw = new RectangleF(0,start+each_length*ii,Width,end-start-each_length*ii);
							}

							g.DrawString((string)chs[ii],fontStratum,brushStratum,result_draw,stringFormatStratum);
						}
						
					}

					g.EndContainer(container);				
				}
				catch
				{
				}
			}
		}
		#endregion

		#region 获取绘图数据
		public override void SetDrawingRows(float start,float end)
		{
			// When table is null the previous drawingRows are kept; base.SetDrawingRows is not
			// called.
			if(table != null)
			{
				drawingRows = table.Select();
			}
		}
		#endregion
	}
}
