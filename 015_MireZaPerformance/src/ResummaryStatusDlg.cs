/*
 * Runs a resummary job on one background worker while a second worker steps a progress bar and
 * status text is shown from the service control and the executer. Loading the form calls Start,
 * which shows the first text, starts the progress loop, routes service messages to the label and
 * then starts the resummary worker. The resummary worker stops the service if it is running, runs
 * the executer and starts the service again in its finally block. When the job ends, the
 * completion handler sets IsProgressBarStop to end the progress loop and sets DialogResult from
 * the error or cancel outcome. Closing the window while DialogResult is still Cancel asks whether
 * to stop instead of closing.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;

namespace MireZa.Performance
{
    /// <summary>
    /// 再集計処理の進捗状態のダイアログ
    /// </summary>
    public class ResummaryStatusDlg : Form
    {
        /// <summary>
        /// MonitorService再集計処理ワーカ
        /// </summary>
        private System.ComponentModel.BackgroundWorker ReSummaryWorker;

        /// <summary>
        /// 再集計処理の進捗表示を制御するワーカ
        /// </summary>
        private System.ComponentModel.BackgroundWorker ProgressWorker;

        /// <summary>
        /// データ管理の設定
        /// </summary>
        private DataManageSetting Setting;

        /// <summary>
        /// 再集計実行クラス
        /// </summary>
        private ReSummaryExecuter Executer;

        /// <summary>
        /// 進捗表示変更ハンドル
        /// </summary>
        private HandledEventHandler FireProgressBarChange;

        /// <summary>
        /// 進捗表示変更ハンドル(コントロールシステム用)
        /// </summary>
        public DescrebeHandle DescribeChangeHandle;

        /// <summary>
        /// 進捗表示変更ハンドル(次のスレッド用)
        /// </summary>
        public DescrebeHandle FireDescribeChange;

        /// <summary>
        /// サービス制御
        /// </summary>
        private ServiceControl Service;

        /// <summary>
        /// 進捗表示の変動状態をコントロールする
        /// </summary>
        private bool IsProgressBarStop;

        /// <summary>
        /// 必要なデザイナ変数
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Designer controls; the stop button is disabled once a stop is confirmed, and FormClosing
        /// checks it to avoid asking twice.
        /// </summary>
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ProgressBar ReSummaryProgressBar;
        private System.Windows.Forms.Label Describe;
        private System.Windows.Forms.Button stop;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="setting">保守の設定</param>
        /// <param name="service">サービス制御クラス</param>
        public ResummaryStatusDlg(DataManageSetting setting, ServiceControl service)
        {
            InitializeComponent();

            // アイコン画像の差し替え
            Icon = Properties.Resources.AppIcon;

            Setting = setting;
            Service = service;
            ProgressWorker = new BackgroundWorker();
            ReSummaryWorker = new BackgroundWorker();

            // Wraps ChangeProgress in a delegate so the progress worker thread can hand it to
            // BeginInvoke.
            FireProgressBarChange = new HandledEventHandler(ChangeProgress);

            // ProgressWorker has no completion handler; its loop ends only when IsProgressBarStop
            // becomes true.
            ProgressWorker.DoWork += new DoWorkEventHandler(backgroundWorker_DoProgress);

            DescribeChangeHandle = new DescrebeHandle(ChangeDescribe);

            ReSummaryWorker.DoWork += new DoWorkEventHandler(backgroundWorker_DoResummary);
            // Start runs from Load on the UI thread, so this completion handler runs there and can
            // touch MessageBox and DialogResult.
            ReSummaryWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundWorker_DoResummaryCompleted);

            // 再集計処理の実行
            ReSummaryExecuterInfo info = new ReSummaryExecuterInfo(Setting, DateTime.UtcNow);
            // The executer is built here with the current UTC time in its info, but Init is only
            // called later on the worker thread.
            Executer = new ReSummaryExecuter(info);
        }

        /// <summary>
        /// 再集計の開始
        /// </summary>
        public void Start()
        {
            // The first text goes through BeginInvoke, which needs the window handle; Load runs
            // after the handle exists.
            FireDescribeChanged(this, new DescribeEventArgs(RmtoolStr.DescribeInit));
            ProgressWorker.RunWorkerAsync();
            // Service messages may come from other threads, so they go through FireDescribeChanged
            // to reach the label on the UI thread.
            Service.DescribeHandle += new DescrebeHandle(FireDescribeChanged);

            // The resummary worker starts last, after the progress loop and the service
            // subscription are in place.
            ReSummaryWorker.RunWorkerAsync();
        }

        #region backgroundWorker indication
        /// <summary>
        /// 再集計処理に各処理を実行(スレッド内)
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベント</param>
        private void backgroundWorker_DoResummary(object sender, DoWorkEventArgs e)
        {
            // Stays false if Init or the logging throws, so the finally block then tries no
            // service restart.
            bool isServiceStart = false;
            try
            {
                ToolResource.Log.WriteTrace("ResummaryStatusDlg.backgroundWorker_DoResummary", true);
                ToolResource.Log.WriteLine(Setting.ToString());
                Executer.Init();

                ToolResource.Log.WriteLine("Start to do resummary.");

                // サービス停止
                isServiceStart = Service.IsServiceStart();
                // The service is stopped only when it was running; the recorded flag decides the
                // restart below.
                if (isServiceStart)
                {
                    Service.StopService();
                }

                // Executer messages are hooked up after the service stop, so its progress text
                // shows on the label.
                Executer.DescribeHandle += new DescrebeHandle(FireDescribeChanged);

                // 再集計実行
                Executer.Execute();

                ToolResource.Log.WriteLine("resummary finished successful.");
            }
            catch (UserCanceledException)
            {
                // ユーザが中断した場合
                ToolResource.Log.WriteLine("User stopped the resummary.");
                // Marks the run as cancelled so the completion handler sees Cancelled; any other
                // exception is not caught here and reaches the completion handler as Error.
                e.Cancel = true;
            }
            finally
            {
                // Runs on success, on cancel and on other exceptions alike.
                if (isServiceStart)
                {
                    // Starts the service only if it was running before and is not running now.
                    if (Service.IsServiceStart() == false)
                    {
                        // サービス起動
                        Service.StartService();
                    }
                }

                ToolResource.Log.WriteTrace("ResummaryStatusDlg.backgroundWorker_DoResummary", false);
            }
        }

        /// <summary>
        /// 再集計完了時の処理(スレッド終了時に実行)
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベント</param>
        private void backgroundWorker_DoResummaryCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // 進捗表示を止める
            IsProgressBarStop = true;

            ToolResource.Log.WriteLine("backgroundWorker_DoResummaryCompleted.");
            // エラー発生
            if (e.Error != null)
            {
                // Logs the method name, message and stack trace before showing the error to the
                // user.
                ToolResource.Log.WriteLine(TraceLevel.Error, RmtoolStr.LoggingErrorMessageTraceFormatString, "ResummaryStatusDlg.backgroundWorker_DoResummaryCompleted", e.Error.Message, e.Error.StackTrace);

                // エラーダイアログを表示
                string message = string.Format(RmtoolStr.ErrorException, e.Error.Message);
                MessageBox.Show(message, RmtoolStr.Title, MessageBoxButtons.OK, MessageBoxIcon.Error);

                // An error gives No, the same result as a cancel.
                DialogResult = DialogResult.No;
            }
            else
            {
                // Success shows the finished message and gives OK; a cancelled run gives No
                // without a message.
                if (!e.Cancelled)
                {
                    // 保守完了ダイアログを表示
                    MessageBox.Show(RmtoolStr.InfoFinished, RmtoolStr.Title, MessageBoxButtons.OK, MessageBoxIcon.Information);

                    DialogResult = DialogResult.OK;
                }
                else
                {
                    DialogResult = DialogResult.No;
                }
            }
        }

        /// <summary>
        /// 進捗表示を実施(スレッド内)
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベント</param>
        private void backgroundWorker_DoProgress(object sender, DoWorkEventArgs e)
        {
            ToolResource.Log.WriteTrace("backgroundWorker_DoProgress.", true);
            // Polls the flag every pass; the completion handler sets it, so the loop ends within
            // about 100 ms of the job ending.
            while (IsProgressBarStop == false)
            {
                // new object[2] passes two nulls as sender and e; ChangeProgress ignores both.
                this.BeginInvoke(FireProgressBarChange, new object[2]);

                // About ten progress steps per second.
                System.Threading.Thread.Sleep(100);
            }
            ToolResource.Log.WriteTrace("backgroundWorker_DoProgress.", false);
        }

        /// <summary>
        /// 説明メッセージの発火
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベント</param>
        private void FireDescribeChanged(object sender, DescribeEventArgs e)
        {
            // 説明メッセージを変更
            this.BeginInvoke(DescribeChangeHandle, new object[] { sender, e });
        }
        #endregion

        /// <summary>
        /// 進捗表示を変更(コントロールシステムスレッド内)
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベント</param>
        private void ChangeProgress(object sender, HandledEventArgs e)
        {
            // Value cycles from 0 to 100 and back: for example 99 goes to 100, and the next call
            // resets it to 0.
            if (ReSummaryProgressBar.Value >= 100)
            {
                ReSummaryProgressBar.Value = 0;
            }
            else
            {
                ReSummaryProgressBar.Value += 1;
            }
        }

        /// <summary>
        /// 説明メッセージを変更(コントロールシステムスレッド内)
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベント</param>
        private void ChangeDescribe(object sender, DescribeEventArgs e)
        {
            // Runs on the UI thread via BeginInvoke from FireDescribeChanged.
            Describe.Text = e.Descripe;
        }

        //------------------------------------------------------------------------------------
        // ボタン押下時の処理
        //------------------------------------------------------------------------------------
        #region button_clock event
        /// <summary>
        /// 停止ボタン押下時の処理
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベント</param>
        private void stop_Click(object sender, EventArgs e)
        {
            // The stop button and the window close both go through the same confirmation in
            // StopReSummary.
            StopReSummary();
        }
        #endregion

        //------------------------------------------------------------------------------------
        // イベント
        //------------------------------------------------------------------------------------
        #region Event_Handle
        /// <summary>
        /// ダイアログロード時
        /// </summary>
        /// <param name="sender">イベント送信側</param>
        /// <param name="e">イベント引数</param>
        private void ResummaryStatusDlg_Load(object sender, EventArgs e)
        {
            // Starting from Load means both workers start only once the dialog is shown.
            Start();
        }
        #endregion

        /// <summary>
        /// 再集計の中断
        /// </summary>
        private void StopReSummary()
        {
            // ダイアログ表示
            if (System.Windows.Forms.MessageBox.Show(RmtoolStr.WarningStop,
                                                RmtoolStr.Title,
                                                System.Windows.Forms.MessageBoxButtons.YesNo,
                                                System.Windows.Forms.MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.No)
            {
                // Answering No leaves the resummary running and the stop button enabled.
                return;
            }

            ToolResource.Log.WriteLine("User attempt to stop the resummary.");

            // Disabled before the stop request so a later window close does not ask again.
            stop.Enabled = false;
            // The stop text is shown before Executer.Stop is called.
            FireDescribeChanged(this, new DescribeEventArgs(RmtoolStr.DescribeStop));
            Executer.Stop();
        }

        /// <summary>
        /// 再集計処理中に画面が閉じられた場合
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベント</param>
        private void ResummaryStatusDlg_FormClosing(object sender, FormClosingEventArgs e)
        {
            ToolResource.Log.WriteLine("ResummaryStatusDlg_FormClosing<DialogResult={0}>.", DialogResult);

            // While the job runs DialogResult is Cancel, so a user close is refused; the form can
            // close only after the completion handler sets OK or No.
            if (DialogResult == DialogResult.Cancel)
            {
                // ダイアログ表示
                if (stop.Enabled)
                {
                    // If a stop was already confirmed, the close is just refused without a second
                    // question.
                    StopReSummary();
                }

                e.Cancel = true;
            }
            else
            {
                e.Cancel = false;
            }
        }

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード
        /// <summary>
        /// デザイナ サポートに必要なメソッドです。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ResummaryStatusDlg));
            this.label1 = new System.Windows.Forms.Label();
            this.ReSummaryProgressBar = new System.Windows.Forms.ProgressBar();
            this.Describe = new System.Windows.Forms.Label();
            this.stop = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Font = null;
            this.label1.Name = "label1";
            // 
            // ReSummaryProgressBar
            // 
            this.ReSummaryProgressBar.AccessibleDescription = null;
            this.ReSummaryProgressBar.AccessibleName = null;
            resources.ApplyResources(this.ReSummaryProgressBar, "ReSummaryProgressBar");
            this.ReSummaryProgressBar.BackgroundImage = null;
            this.ReSummaryProgressBar.Font = null;
            this.ReSummaryProgressBar.Name = "ReSummaryProgressBar";
            this.ReSummaryProgressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            // 
            // Describe
            // 
            this.Describe.AccessibleDescription = null;
            this.Describe.AccessibleName = null;
            resources.ApplyResources(this.Describe, "Describe");
            this.Describe.Font = null;
            this.Describe.Name = "Describe";
            // 
            // stop
            // 
            this.stop.AccessibleDescription = null;
            this.stop.AccessibleName = null;
            resources.ApplyResources(this.stop, "stop");
            this.stop.BackgroundImage = null;
            this.stop.Font = null;
            this.stop.Name = "stop";
            this.stop.UseVisualStyleBackColor = true;
            this.stop.Click += new System.EventHandler(this.stop_Click);
            // 
            // ResummaryStatusDlg
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.stop);
            this.Controls.Add(this.Describe);
            this.Controls.Add(this.ReSummaryProgressBar);
            this.Controls.Add(this.label1);
            this.MaximizeBox = false;
            this.Name = "ResummaryStatusDlg";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ResummaryStatusDlg_FormClosing);
            this.Load += new System.EventHandler(this.ResummaryStatusDlg_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
