/*
 * Starts the database settings window. It turns on visual styles and routes unhandled UI-thread
 * exceptions to a handler that shows a message and exits. The form runs only when no other process
 * with the same name exists.
 */
using System;
using System.Windows.Forms;
using System.Reflection;
using System.Threading;

namespace MireZa.Performance {
    static class DatabaseCfg {
        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        static void Main() {
            Application.EnableVisualStyles();
            // This must run before any window is created, which is why it comes before
            // frmDatabaseCfg is constructed.
            Application.SetCompatibleTextRenderingDefault(true);
            try {
                // Exceptions raised inside the message loop go to this handler. Exceptions from
                // the form constructor or RunOnceInstance go to the catch below and only show
                // their message.
                Application.ThreadException += new ThreadExceptionEventHandler(ApplicationThreadException);
                RunOnceInstance(new frmDatabaseCfg());
            }
            catch (Exception ex) {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 発生したExceptionを統一的に処理する。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public static void ApplicationThreadException(Object sender, ThreadExceptionEventArgs e) {
            // GetMethodName reports its caller, so the message starts with
            // "DatabaseCfg.ApplicationThreadException".
            MessageBox.Show(string.Format("{0}\n\n<Error>\n{1}\n", GetMethodName(), e.Exception.Message), "Database Setting");
            Application.Exit();
        }

        /// <summary>
        /// すでに起動しているかどうかのチェック処理を行い二重起動をさせない。
        /// </summary>
        /// <param name="frmMain"></param>
        public static void RunOnceInstance(frmDatabaseCfg frmMain) {
            System.Diagnostics.Process current_process = System.Diagnostics.Process.GetCurrentProcess();
            System.Diagnostics.Process[] processes = System.Diagnostics.Process.GetProcessesByName(current_process.ProcessName);
            // The name-based list includes the current process, so a length above 1 means another
            // instance exists. The form is then never run.
            if (processes.Length > 1) {
                MessageBox.Show(Resource.IDM_ALREADY_RUNNING, Resource.IDS_TITLE,
                      MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else {
                Application.Run(frmMain);
            }
        }

        /// <summary>
        /// メソッド名を取得する
        /// </summary>
        /// <returns></returns>
        internal static string GetMethodName() {
            //現メソッドの呼び出し元のメソッド情報を取得
            System.Diagnostics.StackFrame sf1 = new System.Diagnostics.StackFrame(1);
            // Frame 1 is the method that called GetMethodName.
            MethodBase mb1 = sf1.GetMethod();

            //クラスのメソッド名を返す
            return string.Format("{0}.{1}", mb1.DeclaringType.Name, mb1.Name);
        }
    }
}
