/*
 * Draws a column of symbols, one per drawing row, each spanning the vertical range between that
 * row's "qsjs" and "zzjs" values as passed through owner.GetY, with the symbol looked up in a
 * symbol group by the row's "xsdm" text. SetSourceTable loads that group from a byte array held in
 * the first cell of a table supplied by the owner, or empties it, and then gathers the distinct
 * symbols used by the current drawing rows into SelSymbolAl. SetDrawingRows widens the requested
 * range to take in the nearest row beyond each end. Only symbolHeight is serialized beyond the
 * base state.
 */
using System;
using System.Data;
using System.Globalization;
using System.Drawing;
using System.Collections;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using CsSymbolLibrary;
using System.Threading;

namespace GeoGraphLibrary.Comparison
{
	[Serializable]
	public class OilGasDisplay : ColumnBase
	{
		CsSymbolGroup group = new CsSymbolGroup();

		float symbolHeight = 8f;

		ExplainDrawMode explainDraw = ExplainDrawMode.NormalDraw;

		ArrayList selSymbolAl = new ArrayList();

		public OilGasDisplay(float width):base(width)
		{
		}

		/// <summary>
		/// Field initializers still run here, so the group starts empty and explainDraw returns to
		/// NormalDraw until SetSourceTable or the setter changes them.
		/// </summary>
		protected OilGasDisplay(SerializationInfo info,StreamingContext context):base(info,context)
		{
			symbolHeight = info.GetSingle("symbolHeight");
		}
		
		public override void GetObjectData(SerializationInfo info,StreamingContext context)
		{
			base.GetObjectData(info,context);
			info.AddValue("symbolHeight",symbolHeight);
		}

		#region 油气显示符号的绘制
		/// <summary>
		/// 绘制符号
		/// </summary>
		protected override void DrawBody(Graphics g)
		{
			// The container lets the unit change, header offset and clip below be undone by
			// EndContainer.
			GraphicsContainer container = g.BeginContainer();
			g.PageUnit = GraphicsUnit.Millimeter;
			
			if (hasHeader)
			{
				g.TranslateTransform(0,owner.CurrentHeaderHeight);
			}
			
			g.SetClip(new RectangleF(0, 0, this.Width, owner.CurrentBodyHeight));


			if(this.table != null && drawingRows != null)
			{								
				//绘制油气显示符号列
				DrawOilGas(g);
			}
			
			g.EndContainer(container);
		}

		/// <summary>
		/// 绘制符号
		/// </summary>
		/// <param name="g"></param>
		protected void DrawOilGas(Graphics g)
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
					float start = owner.GetY(Convert.ToSingle(row["qsjs"]));
					float end = owner.GetY(Convert.ToSingle(row["zzjs"]));
					
					CsSymbol sym = group.SearchOilGasSymbol(row["xsdm"].ToString());

					RectangleF rect;
					float height = end - start;
					// A row shorter than 8 gets an 8-tall box centred on it, e.g. start 10 and end
					// 14 give height 4, raised to 8, so newY = 10 - (8 - 4) / 2 = 8 and the box
					// spans 8 to 16.
					if(height < 8)
					{
						height = 8;
					}

					if(height == 8 )
					{
						float newY = start - (height - (end - start))/2;
						rect = new RectangleF(0,newY,this.Width,height);
					}
					else
					{
						rect = new RectangleF(0,start,this.Width,height);
					}

					sym.Draw(g,rect,symbolHeight,0);
					// The boundary lines use the true start and end, not the padded box.
					g.DrawLine(new Pen(new SolidBrush(Color.Black),1/g.DpiY),rect.X,start,this.Width,start);

					g.DrawLine(new Pen(new SolidBrush(Color.Black),1/g.DpiY),rect.X,end,this.Width,end);
				}
				catch
				{
				}
			}
		}
		#endregion

		public override void SetDrawingRows(float start,float end)
		{
			base.SetDrawingRows (start,end);

			if(table != null)
			{
				//取当前范围的一条最近的，但是小于start的那条
				DataRow[] neededRows = table.Select(string.Format(CultureInfo.InvariantCulture,"{0} < {1}",this.VScaleFieldName,start),
					this.VScaleFieldName);
				
				if(neededRows.Length > 0)
				{
					// E.g. values 100, 200, 300 with start 250 and end 260 widen the range to
					// 200..300 before the second base call.
					start = Convert.ToSingle(neededRows[neededRows.Length-1][this.VScaleFieldName]);
				}
				
				//取当前范围的一条最近的，但是大于end的那条
				neededRows = table.Select(string.Format(CultureInfo.InvariantCulture,"{0} > {1}",this.VScaleFieldName,end),
					this.VScaleFieldName);
				
				if(neededRows.Length > 0)
				{
					end = Convert.ToSingle(neededRows[0][this.VScaleFieldName]);
				}
				
				base.SetDrawingRows(start,end);
			}
		}

		#region 重载
		public override void SetSourceTable()
		{
			base.SetSourceTable();

			DataTable symbolTable;

			//调用委托方法由外部获取符号组数据
			symbolTable = this.owner.RetrieveDataTable(this, this.AdditionalData);

			if (symbolTable != null && symbolTable.Rows.Count > 0)
			{
				// The first cell of the first row must hold a byte array; any other type makes
				// this cast throw.
				byte[] data = (byte[])symbolTable.Rows[0][0];
				group.Deserialize(data,null);
			}
			else
			{
				group.ClearAll();
			}

			// Run after the group is reloaded so the collected symbols come from the new group.
			GetSelSymbol();
		}
		#endregion

		#region 从datarow 中提取symbol
		/// <summary>
		/// 从datarow 中提取symbol，此symbol用来绘图例列
		/// </summary>
		private void GetSelSymbol()
		{
			if(Table == null || DrawingRows == null)
			{
				// Returning here leaves the previous list in place rather than clearing it.
				return;
			}

			selSymbolAl.Clear();
			for(int i=0;i<DrawingRows.Length;i++)
			{
				try
				{
					DataRow row = DrawingRows[i];
					CsSymbol sym = group.SearchOilGasSymbol(row["xsdm"].ToString());
				
					// IndexOf keeps each symbol once even when many rows share it.
					if(selSymbolAl.IndexOf(sym) < 0)
					{
						selSymbolAl.Add(sym);
					}
				}
				catch(ThreadAbortException)
				{
					break;
				}
				catch
				{
					
				}
			}
		}
		#endregion

		#region properties
		public float symHeight
		{
			get
			{
				return symbolHeight;
			}
			set
			{
				symbolHeight = value;
			}
		}

		public ExplainDrawMode DrawMode
		{
			get
			{
				return this.explainDraw;
			}
			set
			{
				this.explainDraw = value;
			}
		}

		public ArrayList SelSymbolAl
		{
			get
			{
				return selSymbolAl;
			}
		}
		#endregion
	}
}
