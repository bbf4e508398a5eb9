/*
 * Shows log rows from the MAIN table of an SQLite database in a virtual-mode list view, filtered
 * by date range, type and status and sorted by the last clicked column. Every filter control and
 * the refresh button call InvalidateLog. It posts a query that reads the filters, rebuilds the
 * type and status drop-downs, and gathers the matching IDs in sort order into a list kept in the
 * list view's Tag. RetrieveVirtualItem then reads each shown row by ID through a connection held
 * open until the form closes, and a timer shows the database file size.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace TaldaLor.CityInterfaceAgent
{
    public partial class FormFilePreviewLog : Form
    {
        public FormFilePreviewLog()
        {
            InitializeComponent();
            VistaUI.SetDoubleBuffered(listViewLog);
            VistaUI.SetVistaTheme(listViewLog);
        }

        #region event
        private void FormLog_Load(object sender, EventArgs e)
        {
            // Moving the start date back raises ValueChanged, which is wired to OnRefresh, so this
            // assignment is what runs the first query.
            datePickerFrom.Value = DateTime.Now.Date.AddDays(-7);
        }

        /// <summary>
        /// Builds one row on demand: e.ItemIndex picks an ID from the list UpdateVirtualIds stored
        /// in Tag, and only that row is read. Sub-items follow the designer's column order after
        /// the time text: file, type, status, cost, exception.
        /// </summary>
        private void listViewLog_RetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e)
        {
            var item = new ListViewItem();
            try
            {
                var logIds = (List<int>)listViewLog.Tag;
                using (var cmd = _connectionForVirtualList.CreateCommand())
                {
                    cmd.CommandText = "SELECT MAIN.ID, MAIN.请求时间, MAIN.原文件, MAIN.类型, MAIN.状态, MAIN.耗时, MAIN.异常信息 FROM MAIN WHERE MAIN.ID = " + logIds[e.ItemIndex];
                    using (var dr = cmd.ExecuteReader())
                    {
                        // If the ID no longer exists, for example after the log was cleared, the
                        // row comes back empty.
                        if (dr.Read())
                        {
                            // Without this, sub-items take the item's style and the status colour
                            // set below would not show.
                            item.UseItemStyleForSubItems = false;
                            item.Tag = dr[0];
                            // The time column holds a 64-bit value decoded with
                            // DateTime.FromBinary and shown in the current culture's format.
                            item.Text = DateTime.FromBinary(dr.GetInt64(1)).ToString();
                            item.SubItems.Add(dr[2].ToString());
                            item.SubItems.Add(dr[3].ToString());
                            var statusItem = item.SubItems.Add(dr[4].ToString());
                            // Only these three statuses get a colour; any other status keeps the
                            // default.
                            switch (statusItem.Text)
                            {
                                case "正在转换":
                                    statusItem.ForeColor = Color.Green;
                                    break;
                                case "异常":
                                    statusItem.ForeColor = Color.Red;
                                    break;
                                case "失败":
                                    statusItem.ForeColor = Color.Blue;
                                    break;
                            }
                            item.SubItems.Add(dr[5].ToString());
                            item.SubItems.Add(dr[6].ToString());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure still yields a row, with the error message in the first column, Tag 0
                // and empty sub-items for the rest.
                item.Tag = 0;
                item.Text = ex.Message;
                item.SubItems.AddRange(new string[] { "", "", "", "", "", "" });
            }
            e.Item = item;
        }

        /// <summary>
        /// Maps the header text, cut at the first space so "耗时 (ms)" becomes "耗时", to a database
        /// column for ORDER BY; "文件名" maps to 原文件. A newly chosen column starts descending for time
        /// and cost and ascending otherwise, and clicking the current column again flips it. A
        /// header with no matching case leaves the sort unchanged, but the list is still queried
        /// again.
        /// </summary>
        private void listViewLog_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            var column = listViewLog.Columns[e.Column];
            switch (column.Text.Split(' ')[0])
            {
                case "请求时间":
                    if (_sortField != "请求时间")
                    {
                        _sortField = "请求时间";
                        _sortOrder = "DESC";
                    }
                    else
                        _sortOrder = ToggleSortOrder(_sortOrder);
                    break;
                case "文件名":
                    if (_sortField != "原文件")
                    {
                        _sortField = "原文件";
                        _sortOrder = "ASC";
                    }
                    else
                        _sortOrder = ToggleSortOrder(_sortOrder);
                    break;
                case "类型":
                    if (_sortField != "类型")
                    {
                        _sortField = "类型";
                        _sortOrder = "ASC";
                    }
                    else
                        _sortOrder = ToggleSortOrder(_sortOrder);
                    break;
                case "状态":
                    if (_sortField != "状态")
                    {
                        _sortField = "状态";
                        _sortOrder = "ASC";
                    }
                    else
                        _sortOrder = ToggleSortOrder(_sortOrder);
                    break;
                case "耗时":
                    if (_sortField != "耗时")
                    {
                        _sortField = "耗时";
                        _sortOrder = "DESC";
                    }
                    else
                        _sortOrder = ToggleSortOrder(_sortOrder);
                    break;
                case "结果":
                    if (_sortField != "结果")
                    {
                        _sortField = "结果";
                        _sortOrder = "ASC";
                    }
                    else
                        _sortOrder = ToggleSortOrder(_sortOrder);
                    break;
            }
            // Requeries so the ID list comes back in the new order.
            InvalidateLog();
        }

        /// <summary>
        /// Opens the selected row's stored request URL with the system's default handler, only when
        /// it parses as an absolute http or https URI. It uses its own short-lived connection, and
        /// any exception is swallowed.
        /// </summary>
        private void listViewLog_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                if (listViewLog.SelectedIndices.Count < 1) return;
                var index = listViewLog.SelectedIndices[0];
                var logIds = (List<int>)listViewLog.Tag;
                using (var connection = FilePreviewLogManager.OpenDbConnection())
                using (var cmd = connection.CreateCommand())
                {
                    cmd.CommandText = "SELECT MAIN.请求URL FROM MAIN WHERE MAIN.ID = " + logIds[index];
                    using (var dr = cmd.ExecuteReader())
                    {
                        if (dr.Read())
                        {
                            Uri requestUri;
                            if (Uri.TryCreate(dr[0].ToString(), UriKind.Absolute, out requestUri)
                                && (requestUri.Scheme == Uri.UriSchemeHttp || requestUri.Scheme == Uri.UriSchemeHttps))
                            {
                                Process.Start(requestUri.AbsoluteUri);
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Shared handler for the refresh button, both date pickers and both combo boxes.
        /// </summary>
        private void OnRefresh(object sender, EventArgs e)
        {
            InvalidateLog();
        }

        private void iClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Nulling the field lets InvalidateLog open a fresh connection if it runs again.
        /// </summary>
        private void FormLog_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (_connectionForVirtualList != null)
            {
                _connectionForVirtualList.Dispose();
                _connectionForVirtualList = null;
            }
        }

        private void iWeekAgo_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Each shortcut only sets the start date and relies on ValueChanged to refresh;
            // choosing the date already shown raises no event and so runs no query.
            datePickerFrom.Value = DateTime.Now.Date.AddDays(-7);
        }

        private void iMonthAgo_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // AddMonths keeps the day of month, clamped to the last day when the target month is
            // shorter.
            datePickerFrom.Value = DateTime.Now.Date.AddMonths(-1);
        }

        private void iThreeMonthAgo_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            datePickerFrom.Value = DateTime.Now.Date.AddMonths(-3);
        }

        private void iYearAgo_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            datePickerFrom.Value = DateTime.Now.Date.AddYears(-1);
        }

        private void iClear_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (MessageBox.Show(this, "是否清空日志？", "询问", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;
            try
            {
                using (var connection = FilePreviewLogManager.OpenDbConnection())
                using (var cmd = connection.CreateCommand())
                {
                    // VACUUM runs in the same command after the DELETE and rebuilds the file, so
                    // the size shown by the timer drops.
                    cmd.CommandText = "DELETE FROM MAIN;";
                    cmd.CommandText += "VACUUM;";
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                // On failure the list is left as it was and not requeried.
                MessageBox.Show("暂时无法清空，请停止服务后重试。" + Environment.NewLine + ex.Message);
                return;
            }
            MessageBox.Show("日志已清空。");
            InvalidateLog();
        }

        private void timerLogFileSize_Tick(object sender, EventArgs e)
        {
            // Runs every 1000 ms; a missing database file counts as 0 bytes.
            var fileInfo = new FileInfo(FilePreviewLogManager.DbPath);
            var size = fileInfo.Exists ? fileInfo.Length : 0L;
            labelSpace.Text = Utilties.FormatFileSize(size);
        }
        #endregion

        #region helper
        /// <summary>
        /// 查询记录。
        /// </summary>
        private void InvalidateLog()
        {
            // InvalidateLog changes the combo boxes itself, which raises SelectedIndexChanged and
            // calls back here; this guard makes those nested calls return at once.
            if (_isValidating) return;
            // Marks a pending request. When two quick changes post two actions, the first run sets
            // _isValidated to true, so the second returns at the check inside the action without
            // querying.
            _isValidated = false;

            // BeginInvoke defers the work to the message loop so the triggering handler returns
            // first; it still runs on the UI thread, where the Invoke calls below execute
            // immediately.
            BeginInvoke(new Action(() =>
            {
                if (_isValidated) return;
                _isValidating = true;
                try
                {
                    try
                    {
                        var dateFrom = DateTime.Now;
                        var dateTo = DateTime.Now;
                        var type = (string)null;
                        var status = (string)null;
                        using (var connection = FilePreviewLogManager.OpenDbConnection())
                        {
                            // Filter values are captured before the combo boxes are rebuilt,
                            // because the rebuild resets their selection to "<全部>".
                            Invoke(new Action(() =>
                            {
                                dateFrom = datePickerFrom.Value;
                                dateTo = datePickerTo.Value;
                                type = comboBoxType.Text;
                                status = comboBoxStatus.Text;
                            }));
                            var dtFrom = dateFrom.Date;
                            // Whole days, half-open: a from date and to date both on day D select
                            // requests from D 00:00 up to but not including the next midnight.
                            var dtTo = dateTo.Date.AddDays(1);
                            var condition = $"请求时间>={dtFrom.Ticks} AND 请求时间<{dtTo.Ticks}";

                            // 查询数据
                            var count = 0;
                            using (var cmd = connection.CreateCommand())
                            {
                                cmd.CommandText = $"SELECT COUNT(ID) FROM MAIN WHERE {condition} ORDER BY MAIN.请求时间 DESC";
                                // Counts only the date range; the count is the progress divisor
                                // and the ID list's initial capacity.
                                count = Convert.ToInt32(cmd.ExecuteScalar());
                            }
                            var progress = 0;
                            var permill = 0;
                            var oldPermill = 0;
                            Invoke(new Action(() =>
                            {
                                progressBar.Minimum = 0;
                                progressBar.Maximum = 1000;
                                progressBar.Value = 0;
                                labelLoading.Text = $"正在查询...";
                            }));

                            // 获取请求类型
                            Invoke(new Action(() =>
                            {
                                // The type choices are the distinct types within the date range,
                                // regardless of the status filter.
                                comboBoxType.Items.Clear();
                                comboBoxType.Items.Add(@"<全部>");
                                comboBoxType.SelectedIndex = 0;
                            }));
                            using (var cmd = connection.CreateCommand())
                            {
                                cmd.CommandText = $"SELECT DISTINCT 类型 FROM MAIN WHERE {condition} ORDER BY 类型";
                                using (var dr = cmd.ExecuteReader())
                                {
                                    while (dr.Read())
                                    {
                                        Invoke(new Action(() =>
                                        {
                                            // Invoke runs synchronously, so the reader is still on
                                            // the current row when dr[0] is read.
                                            comboBoxType.Items.Add(dr[0]);
                                        }));
                                    }
                                }
                            }
                            Invoke(new Action(() =>
                            {
                                // Restores the earlier choice by text; the query below filters
                                // with the captured value either way.
                                comboBoxType.Text = type;
                            }));

                            // 获取请求状态
                            Invoke(new Action(() =>
                            {
                                comboBoxStatus.Items.Clear();
                                comboBoxStatus.Items.Add(@"<全部>");
                                comboBoxStatus.SelectedIndex = 0;
                            }));
                            using (var cmd = connection.CreateCommand())
                            {
                                cmd.CommandText = $"SELECT DISTINCT 状态 FROM MAIN WHERE {condition} ORDER BY 状态";
                                using (var dr = cmd.ExecuteReader())
                                {
                                    while (dr.Read())
                                    {
                                        Invoke(new Action(() =>
                                        {
                                            comboBoxStatus.Items.Add(dr[0]);
                                        }));
                                    }
                                }
                            }
                            Invoke(new Action(() =>
                            {
                                comboBoxStatus.Text = status;
                            }));

                            // 筛选条件
                            var filterType = !string.IsNullOrWhiteSpace(type) && type != "<全部>";
                            var filterStatus = !string.IsNullOrWhiteSpace(status) && status != "<全部>";
                            // Type and status are bound as parameters, while the date bounds and
                            // sort clause are built into the SQL text.
                            if (filterType) condition += " AND 类型 = @type";
                            if (filterStatus) condition += " AND 状态 = @status";
                            // Both parts only ever hold the fixed literals set in
                            // listViewLog_ColumnClick or the field defaults.
                            var sortString = $"{_sortField} {_sortOrder}"; // 排序方式

                            // 查询记录
                            using (var cmd = connection.CreateCommand())
                            {
                                cmd.CommandText = $"SELECT ID FROM MAIN WHERE {condition} ORDER BY {sortString}";
                                if (filterType) cmd.Parameters.AddWithValue("@type", type);
                                if (filterStatus) cmd.Parameters.AddWithValue("@status", status);
                                var logIds = new List<int>(count);

                                using (var dr = cmd.ExecuteReader())
                                {
                                    while (dr.Read())
                                    {
                                        // Once the form is disposed, reading stops and the return
                                        // after the loop skips touching its controls.
                                        if (IsDisposed)
                                        {
                                            break;
                                        }
                                        // progress++ yields the value before incrementing, so the
                                        // first row gives 0; with count 2000, the 1001st row gives
                                        // 1000 / 2000 × 1000 = 500. Math.Min caps the result at
                                        // 1000.
                                        permill = Math.Min(1000, (int)(progress++ * 1.0 / count * 1000));
                                        // Only a change in permille reaches the UI, so at most
                                        // about 1000 updates happen whatever the row count.
                                        if (permill != oldPermill)
                                        {
                                            oldPermill = permill;
                                            Invoke(new Action(() =>
                                            {
                                                progressBar.Value = permill;
                                                labelLoading.Text = $"{permill / 1000.0:P}";
                                            }));
                                        }
                                        logIds.Add(Convert.ToInt32(dr[0]));
                                    }
                                }
                                if (IsDisposed) return;
                                Invoke(new Action(() =>
                                {
                                    // The row-fetching connection is opened by the first completed
                                    // query and reused until the form closes.
                                    if (_connectionForVirtualList == null) _connectionForVirtualList = FilePreviewLogManager.OpenDbConnection();
                                    UpdateVirtualIds(logIds);
                                    progressBar.Value = 1000;
                                    // The total is the filtered ID count, which can be smaller
                                    // than count.
                                    labelLoading.Text = $"共 {logIds.Count} 条记录";
                                }));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Invoke(new Action(() =>
                        {
                            MessageBox.Show(this, ex.Message + ex.StackTrace, "日志查询失败");
                        }));
                    }
                }
                finally
                {
                    // Clearing _isValidating lets later requests run, and setting _isValidated
                    // makes actions already posted before this run return without querying.
                    _isValidating = false;
                    _isValidated = true;
                }
            }));
        }
        /// <summary>
        /// 数据结果更新。
        /// </summary>
        /// <param name="logIds">数据集。</param>
        private void UpdateVirtualIds(List<int> logIds)
        {
            // Size and Tag drive RetrieveVirtualItem. Selection is cleared because old indexes
            // refer to the previous list, and Invalidate repaints visible rows from the new IDs.
            listViewLog.VirtualMode = true;
            listViewLog.VirtualListSize = logIds.Count;
            listViewLog.Tag = logIds;
            listViewLog.SelectedIndices.Clear();
            listViewLog.Invalidate();
            // Skipped for an empty list, which has no index 0.
            if (logIds.Count > 0)
            {
                listViewLog.EnsureVisible(0);
            }
        }

        /// <summary>
        /// 改变日志的排序方式。
        /// </summary>
        /// <param name="sortOrder">当前的排序的方式。</param>
        /// <returns>切换后的排序方式。</returns>
        private string ToggleSortOrder(string sortOrder)
        {
            // Anything other than "DESC", including null, becomes "DESC".
            if (sortOrder == "DESC")
                return "ASC";
            else
                return "DESC";
        }
        #endregion

        #region data
        /// <summary>
        /// False while a refresh is waiting to run and true after a run; used to drop duplicate
        /// posted runs.
        /// </summary>
        private bool _isValidated = false;
        /// <summary>
        /// True while a query runs, so refreshes raised by its own control changes are ignored.
        /// </summary>
        private bool _isValidating = false;
        /// <summary>
        /// Column name placed in ORDER BY; with the default order, the newest requests come first.
        /// </summary>
        private string _sortField = "请求时间";
        private string _sortOrder = "DESC";
        /// <summary>
        /// Opened by the first completed query, read by RetrieveVirtualItem for every row, and
        /// disposed in FormLog_FormClosed.
        /// </summary>
        private SQLiteConnection _connectionForVirtualList = null;
        #endregion
    }
}
