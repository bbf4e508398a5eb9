/*
 * A dialog that edits an in-memory list of timed requests for all sites but shows only those of
 * the selected site. Add and edit open FormTimerRequestItem, attach the site, and redraw the list.
 * Nothing is written until 保存, which saves the whole list with TimerRequestConfig.Save; 取消
 * discards every edit.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace TaldaLor.CityInterfaceAgent {
	/// <summary>
	/// 定时请求列表：按站点列出请求，添加、修改、删除，确定时保存。
	/// 服务每秒比较保存的配置，保存后即生效，无需重启服务。
	/// </summary>
	public class FormTimerRequestConfig : Form {
		Label label1;
		ComboBox comboBoxSite;
		ListView listViewRequest;
		ColumnHeader columnName;
		ColumnHeader columnPlan;
		ColumnHeader columnUrl;
		ColumnHeader columnState;
		Button iAdd;
		Button iEdit;
		Button iDelete;
		Button iOK;
		Button iCancel;

		IContainer components = null;

		// 所有站点的请求，包括当前未列出的站点的请求。
		List<TimerRequestInfo> _requests;

		public FormTimerRequestConfig() {
			InitializeComponent();
			VistaUI.SetVistaTheme(listViewRequest);

			SiteInfo[] sites;
			try {
				sites = Utilties.EnumSiteInfoWithLocal();
			}
			catch (Exception ex) {
				TraceManager.Warn("枚举站点失败：" + ex.Message, "定时");
				// Falling back to the local site alone lets the dialog open even when enumerating
				// sites fails.
				sites = new SiteInfo[] { SiteInfo.LocalSite };
			}
			try {
				_requests = TimerRequestConfig.Load().ToList();
			}
			catch (Exception ex) {
				MessageBox.Show("读取定时请求配置失败：" + ex.Message);
				// After a failed load the list starts empty, so saving writes only the requests
				// entered in this session.
				_requests = new List<TimerRequestInfo>();
			}
			comboBoxSite.Items.AddRange(sites);
			// Setting SelectedIndex raises SelectedIndexChanged, which calls RefreshList and fills
			// the list for the first site.
			if (comboBoxSite.Items.Count > 0) comboBoxSite.SelectedIndex = 0;
		}

		SiteInfo CurrentSite {
			get { return comboBoxSite.SelectedItem as SiteInfo; }
		}

		void RefreshList() {
			listViewRequest.BeginUpdate();
			listViewRequest.Items.Clear();
			var site = CurrentSite;
			// Requests are matched to the site with ==, so a request appears only under a SiteInfo
			// that compares equal to it.
			foreach (var tri in _requests.Where(r => r.SiteInfo == site)) {
				var item = new ListViewItem(tri.FriendName);
				item.Tag = tri;
				item.SubItems.Add(tri.GetPlanDescription());
				item.SubItems.Add(tri.Url);
				item.SubItems.Add(tri.Enabled ? "启用" : "禁用");
				if (!tri.Enabled) item.ForeColor = Color.Gray;
				listViewRequest.Items.Add(item);
			}
			listViewRequest.EndUpdate();
			// Keeps Edit and Delete in step with the selection, which is empty after the list is
			// rebuilt.
			listViewRequest_SelectedIndexChanged(this, EventArgs.Empty);
		}

		private void comboBoxSite_SelectedIndexChanged(object sender, EventArgs e) {
			RefreshList();
		}

		private void listViewRequest_SelectedIndexChanged(object sender, EventArgs e) {
			iEdit.Enabled = iDelete.Enabled = listViewRequest.SelectedItems.Count > 0;
		}

		/// <summary>
		/// FormTimerRequestItem 返回的请求不带站点，由列表补上。
		/// </summary>
		private void iAdd_Click(object sender, EventArgs e) {
			var site = CurrentSite;
			if (site == null) return;
			using (var form = new FormTimerRequestItem(new TimerRequestInfo { SiteInfo = site })) {
				if (form.ShowDialog(this) != DialogResult.OK) return;
				var tri = form.TimerRequestInfo;
				tri.SiteInfo = site;
				_requests.Add(tri);
			}
			RefreshList();
		}

		private void iEdit_Click(object sender, EventArgs e) {
			// A double-click on the list also lands here; the guard ignores clicks where no item
			// is selected.
			if (listViewRequest.SelectedItems.Count < 1) return;
			var old = (TimerRequestInfo)listViewRequest.SelectedItems[0].Tag;
			using (var form = new FormTimerRequestItem(old)) {
				if (form.ShowDialog(this) != DialogResult.OK) return;
				var tri = form.TimerRequestInfo;
				tri.SiteInfo = old.SiteInfo;
				// The edited copy replaces the old entry in place, so the request keeps its
				// position in the saved order.
				_requests[_requests.IndexOf(old)] = tri;
			}
			RefreshList();
		}

		private void iDelete_Click(object sender, EventArgs e) {
			if (listViewRequest.SelectedItems.Count < 1) return;
			var tri = (TimerRequestInfo)listViewRequest.SelectedItems[0].Tag;
			if (MessageBox.Show(this, string.Format("是否删除定时请求“{0}”？", tri.FriendName), "询问", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;
			_requests.Remove(tri);
			RefreshList();
		}

		private void iOK_Click(object sender, EventArgs e) {
			try {
				TimerRequestConfig.Save(_requests.ToArray());
			}
			catch (Exception ex) {
				MessageBox.Show(this, "保存定时请求配置失败：" + ex.Message);
				return;
			}
			// Setting DialogResult closes the dialog. If the save fails, the method returns
			// earlier, leaving the dialog open with the edits intact.
			this.DialogResult = DialogResult.OK;
		}

		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		void InitializeComponent() {
			this.label1 = new Label();
			this.comboBoxSite = new ComboBox();
			this.listViewRequest = new ListView();
			this.columnName = new ColumnHeader();
			this.columnPlan = new ColumnHeader();
			this.columnUrl = new ColumnHeader();
			this.columnState = new ColumnHeader();
			this.iAdd = new Button();
			this.iEdit = new Button();
			this.iDelete = new Button();
			this.iOK = new Button();
			this.iCancel = new Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new Point(12, 15);
			this.label1.Name = "label1";
			this.label1.Size = new Size(41, 12);
			this.label1.TabIndex = 0;
			this.label1.Text = "站点：";
			// 
			// comboBoxSite
			// 
			this.comboBoxSite.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboBoxSite.FormattingEnabled = true;
			this.comboBoxSite.Location = new Point(59, 12);
			this.comboBoxSite.Name = "comboBoxSite";
			this.comboBoxSite.Size = new Size(520, 20);
			this.comboBoxSite.TabIndex = 1;
			this.comboBoxSite.SelectedIndexChanged += new EventHandler(this.comboBoxSite_SelectedIndexChanged);
			// 
			// listViewRequest
			// 
			this.listViewRequest.Columns.AddRange(new ColumnHeader[] {
				this.columnName,
				this.columnPlan,
				this.columnUrl,
				this.columnState});
			this.listViewRequest.FullRowSelect = true;
			this.listViewRequest.HideSelection = false;
			this.listViewRequest.Location = new Point(14, 42);
			this.listViewRequest.MultiSelect = false;
			this.listViewRequest.Name = "listViewRequest";
			this.listViewRequest.Size = new Size(565, 300);
			this.listViewRequest.TabIndex = 2;
			this.listViewRequest.UseCompatibleStateImageBehavior = false;
			this.listViewRequest.View = View.Details;
			this.listViewRequest.SelectedIndexChanged += new EventHandler(this.listViewRequest_SelectedIndexChanged);
			this.listViewRequest.DoubleClick += new EventHandler(this.iEdit_Click);
			// 
			// columnName
			// 
			this.columnName.Text = "名称";
			this.columnName.Width = 120;
			// 
			// columnPlan
			// 
			this.columnPlan.Text = "计划";
			this.columnPlan.Width = 220;
			// 
			// columnUrl
			// 
			this.columnUrl.Text = "URL";
			this.columnUrl.Width = 170;
			// 
			// columnState
			// 
			this.columnState.Text = "状态";
			this.columnState.Width = 45;
			// 
			// iAdd
			// 
			this.iAdd.Location = new Point(590, 42);
			this.iAdd.Name = "iAdd";
			this.iAdd.Size = new Size(75, 23);
			this.iAdd.TabIndex = 3;
			this.iAdd.Text = "添加...";
			this.iAdd.UseVisualStyleBackColor = true;
			this.iAdd.Click += new EventHandler(this.iAdd_Click);
			// 
			// iEdit
			// 
			this.iEdit.Location = new Point(590, 71);
			this.iEdit.Name = "iEdit";
			this.iEdit.Size = new Size(75, 23);
			this.iEdit.TabIndex = 4;
			this.iEdit.Text = "修改...";
			this.iEdit.UseVisualStyleBackColor = true;
			this.iEdit.Click += new EventHandler(this.iEdit_Click);
			// 
			// iDelete
			// 
			this.iDelete.Location = new Point(590, 100);
			this.iDelete.Name = "iDelete";
			this.iDelete.Size = new Size(75, 23);
			this.iDelete.TabIndex = 5;
			this.iDelete.Text = "删除";
			this.iDelete.UseVisualStyleBackColor = true;
			this.iDelete.Click += new EventHandler(this.iDelete_Click);
			// 
			// iOK
			// 
			this.iOK.Location = new Point(509, 354);
			this.iOK.Name = "iOK";
			this.iOK.Size = new Size(75, 23);
			this.iOK.TabIndex = 6;
			this.iOK.Text = "保存";
			this.iOK.UseVisualStyleBackColor = true;
			this.iOK.Click += new EventHandler(this.iOK_Click);
			// 
			// iCancel
			// 
			this.iCancel.DialogResult = DialogResult.Cancel;
			this.iCancel.Location = new Point(590, 354);
			this.iCancel.Name = "iCancel";
			this.iCancel.Size = new Size(75, 23);
			this.iCancel.TabIndex = 7;
			this.iCancel.Text = "取消";
			this.iCancel.UseVisualStyleBackColor = true;
			// 
			// FormTimerRequestConfig
			// 
			this.AutoScaleDimensions = new SizeF(6F, 12F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this.iCancel;
			this.ClientSize = new Size(677, 389);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.comboBoxSite);
			this.Controls.Add(this.listViewRequest);
			this.Controls.Add(this.iAdd);
			this.Controls.Add(this.iEdit);
			this.Controls.Add(this.iDelete);
			this.Controls.Add(this.iOK);
			this.Controls.Add(this.iCancel);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormTimerRequestConfig";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "定时任务";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
