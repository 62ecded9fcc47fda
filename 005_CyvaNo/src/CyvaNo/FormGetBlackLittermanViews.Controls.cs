/*
 * Builds the Black-Litterman views dialog and moves views in both directions between its DataTable
 * and HelperReturns. RefreshDatatable turns each stored pick vector into long, short or none
 * cells. FlushDataToBinDocMirror checks every row and then turns the cells back into equal-share
 * pick vectors. Instrument columns follow the fixed COLUMNS ones, so both methods count
 * instruments as the columns past COLUMNS.COUNT.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using RENDALIN;

namespace CyvaNo
{
	public partial class FormGetBlackLittermanViews
	{
		// A grid of views (return, confidence and one long/short/none cell per instrument) with,
		// on its left, a button bar to add and delete views over OK and Cancel, so the grid takes
		// the whole height CustomInit gives the dialog.
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.imageList1 = new ImageList(this.components);
			this.imageList2 = new ImageList(this.components);
			this.m_dts_bl_views = new DataSet("BlackLittermanViews");
			this.m_tbl_bl_views = new DataTable("BlackLittermanViews");
			this.m_views = new DataColumn(COLUMNS.VIEWS.ToString(), typeof(string));
			this.m_confidence = new DataColumn(COLUMNS.CONFIDENCE.ToString(), typeof(string));
			this.m_tbl_bl_views.Columns.AddRange(new DataColumn[] { m_views, m_confidence });
			this.m_dts_bl_views.Tables.Add(this.m_tbl_bl_views);

			this.m_bbr_bl_menu = new Janus.Windows.ButtonBar.ButtonBar();
			Janus.Windows.ButtonBar.ButtonBarGroup group = new Janus.Windows.ButtonBar.ButtonBarGroup("Views");
			group.Items.Add(new Janus.Windows.ButtonBar.ButtonBarItem("Add view", "addview"));
			group.Items.Add(new Janus.Windows.ButtonBar.ButtonBarItem("Delete view", "deleteview"));
			this.m_bbr_bl_menu.Groups.Add(group);
			this.m_bbr_bl_menu.Dock = DockStyle.Fill;
			this.m_bbr_bl_menu.ItemClick += new Janus.Windows.ButtonBar.ItemEventHandler(this.m_bbr_bl_menu_ItemClick);
			this.m_pnl_bl_top = new Panel();
			this.m_pnl_bl_top.Dock = DockStyle.Left;
			this.m_pnl_bl_top.Width = 110;
			this.m_pnl_bl_top.Controls.Add(this.m_bbr_bl_menu);

			this.m_mnu_copy_table = new MenuItem("Copy table", new EventHandler(this.OnCopyTableClick));
			this.m_mnu_paste_views = new MenuItem("Paste views", new EventHandler(this.OnPasteViews));
			this.m_mnu_paste_confidence = new MenuItem("Paste confidence", new EventHandler(this.OnPasteConfidence));
			this.m_ctx_gridex = new ContextMenu(new MenuItem[] { m_mnu_copy_table, m_mnu_paste_views, m_mnu_paste_confidence });

			this.m_grd_bl_views = new Janus.Windows.GridEX.GridEX();
			this.m_grd_bl_views.Dock = DockStyle.Fill;
			this.m_grd_bl_views.ContextMenu = this.m_ctx_gridex;
			this.m_grd_bl_views.FormattingRow += new Janus.Windows.GridEX.RowLoadEventHandler(this.m_grd_bl_views_FormattingRow);

			this.m_btn_ok = new Janus.Windows.EditControls.UIButton();
			this.m_btn_ok.Text = "OK";
			this.m_btn_ok.Bounds = new Rectangle(4, 2, 50, 24);
			this.m_btn_ok.Click += new EventHandler(this.OnOkClick);
			this.m_btn_cancel = new Janus.Windows.EditControls.UIButton();
			this.m_btn_cancel.Text = "Cancel";
			this.m_btn_cancel.Bounds = new Rectangle(56, 2, 50, 24);
			this.m_btn_cancel.Click += new EventHandler(this.OnCancelClick);
			this.m_pnl_bl_bottom = new Panel();
			this.m_pnl_bl_bottom.Dock = DockStyle.Bottom;
			this.m_pnl_bl_bottom.Height = 28;
			this.m_pnl_bl_bottom.Controls.AddRange(new Control[] { m_btn_ok, m_btn_cancel });
			this.m_pnl_bl_top.Controls.Add(this.m_pnl_bl_bottom);

			this.Controls.Add(this.m_grd_bl_views);
			this.Controls.Add(this.m_pnl_bl_top);
			this.ClientSize = new Size(700, 276);
			this.Text = "Black-Litterman Views";
			this.Activated += new EventHandler(this.FormGetBlackLittermanViews_Activated);
			this.Closed += new EventHandler(this.FormGetBlackLittermanViews_Closed);
		}

		/// <summary>
		/// Refills the rows from the views held by HelperReturns: the view, its confidence and
		/// long (+1), short (-1) or none per instrument.
		/// </summary>
		protected void RefreshDatatable()
		{
			double[][] pick;
			double[] views, confidence;
			HelperReturns.Instance().GetBlackLittermanViews(out pick, out views, out confidence);
			m_tbl_bl_views.Rows.Clear();
			// This is the number of instrument columns. A stored view whose pick vector has a
			// different length is skipped rather than shown misaligned.
			int n = m_tbl_bl_views.Columns.Count - (int)COLUMNS.COUNT;
			for (int k = 0; k < views.Length; k++)
			{
				if (pick[k].Length != n)
					continue;
				DataRow row = m_tbl_bl_views.NewRow();
				row[(int)COLUMNS.VIEWS] = views[k].ToString();
				row[(int)COLUMNS.CONFIDENCE] = confidence[k].ToString();
				// Only the sign survives here: weights of 0.5 and 1 both show as long, and the
				// flush writes equal shares back.
				for (int i = 0; i < n; i++)
					row[(int)COLUMNS.COUNT + i] = (pick[k][i] > 0) ? "long" : (pick[k][i] < 0) ? "short" : "none";
				m_tbl_bl_views.Rows.Add(row);
			}
		}

		/// <summary>
		/// Hands the views to HelperReturns. Each row needs a numeric view, a confidence in (0, 1]
		/// and at least one long or short instrument; longs share +1 and shorts -1, so a view of
		/// A long and B short says A outperforms B by the view. False, with a message, otherwise.
		/// </summary>
		protected bool FlushDataToBinDocMirror()
		{
			int n = m_tbl_bl_views.Columns.Count - (int)COLUMNS.COUNT;
			ArrayList pick = new ArrayList();
			double[] views = new double[m_tbl_bl_views.Rows.Count];
			double[] confidence = new double[m_tbl_bl_views.Rows.Count];
			// The first invalid row stops the whole flush, so HelperReturns keeps the views it
			// held before.
			for (int k = 0; k < m_tbl_bl_views.Rows.Count; k++)
			{
				DataRow row = m_tbl_bl_views.Rows[k];
				if (!double.TryParse(row[(int)COLUMNS.VIEWS].ToString(), out views[k]) ||
					!double.TryParse(row[(int)COLUMNS.CONFIDENCE].ToString(), out confidence[k]) || confidence[k] <= 0 || confidence[k] > 1)
				{
					MessageLogger.LogMessage("View " + (k + 1) + " needs a numeric view and a confidence between 0 and 1", true);
					return false;
				}
				double[] weights = new double[n];
				int longs = 0, shorts = 0;
				for (int i = 0; i < n; i++)
				{
					string side = row[(int)COLUMNS.COUNT + i].ToString();
					longs += (side == "long") ? 1 : 0;
					shorts += (side == "short") ? 1 : 0;
				}
				if (longs + shorts == 0)
				{
					MessageLogger.LogMessage("View " + (k + 1) + " names no instrument", true);
					return false;
				}
				for (int i = 0; i < n; i++)
				{
					string side = row[(int)COLUMNS.COUNT + i].ToString();
					// For example, A and B long with C short gives 0.5, 0.5 and -1. A side whose
					// count is zero never reaches its division.
					weights[i] = (side == "long") ? 1.0 / longs : (side == "short") ? -1.0 / shorts : 0;
				}
				pick.Add(weights);
			}
			HelperReturns.Instance().SetBlackLittermanViews((double[][])pick.ToArray(typeof(double[])), views, confidence);
			return true;
		}
	}
}
