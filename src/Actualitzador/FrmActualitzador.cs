/*
 * Runs an update from a JSON manifest named actualitzar.json in the startup folder. The manifest
 * is read on the BackgroundWorker thread started by the constructor. TractarJSON copies each
 * listed file, shows the program name, icon, file count and estimated time through the
 * AssignarTextLabel and AssignarImatge helpers, and reports percent progress to the progress bar.
 * When the worker completes, the form checks whether the reference program and the program to open
 * report the same product version. A separate thread then either launches the program and closes
 * the form, or shows the accumulated copy errors.
 */
using JSON;
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Threading;
using System.Diagnostics;

namespace Actualitzador
{
    public partial class FrmActualitzador : Form
    {
        /// <summary>
        /// Stays null until something fails; a non-blank value later stops the program from being
        /// launched and shows this text instead.
        /// </summary>
        public string errors = null;
        /// <summary>
        /// Path of the program launched at the end; it is also the target of the version
        /// comparison.
        /// </summary>
        public string obrir;
        /// <summary>
        /// Optional reference executable from the manifest; when it is blank, the version check is
        /// skipped.
        /// </summary>
        string pOrigen;

        int arxCount = 0;

        public FrmActualitzador()
        {
            // The worker starts as soon as the form is built, so the update begins without user
            // input.
            InitializeComponent();
            if (!bgWorker.IsBusy)
                bgWorker.RunWorkerAsync();
        }

        private void TractarJSON(string arxiu)
        {
            try
            {
                // If no file matches, f is null, the read throws, and the outer catch records the
                // message.
                var f = Directory.GetFiles(Application.StartupPath, arxiu).FirstOrDefault();

                var r = File.ReadAllText(f);
                var actualitzador = JSONSerializer<JSON.Actualitzador>.DeSerialize(r);

                //Definim textos, imatge i arxius a copiar
                AssignarTextLabel(actualitzador.Programa);
                arxCount = actualitzador.Arxius.Count;
                // Before any copy this shows "1/N", because progres defaults to 1.
                AssignarTextLabel(arxCount);
                AssignarImatge(actualitzador.Icona);
                pOrigen = actualitzador.ProgramaOrigen;
                obrir = actualitzador.Obrir;

                int arxius = 0;

                Thread.Sleep(2000);
                DateTime inici = DateTime.Now;
                foreach (Arxius arxiu2 in actualitzador.Arxius)
                {
                    // Linear estimate of the time left. For example, with 5 files and 4 s elapsed
                    // after 1 file, it is 4·(5−2)/2 = 6 s. It is computed before the current copy,
                    // so the first pass estimates about zero.
                    var timeRemaining = TimeSpan.FromTicks(DateTime.Now.Subtract(inici).Ticks * (arxCount - (arxius + 1)) / (arxius + 1));
                    AssignarTextLabel(timeRemaining);

                    // Sources whose path contains "actualitzador" in any case are not copied, but
                    // they still count toward progress.
                    if (!arxiu2.Origen.ToLower().Contains("actualitzador"))
                    {
                        try
                        {
                            File.Copy(arxiu2.Origen, arxiu2.Desti, true);
                        }
                        catch (Exception ex)
                        {
                            // si alguna cosa falla posar la barra en vermell
                            ModifyProgressBarColor.SetState(pgBar, 2);
                            
                            //Guardo l'arxiu en cas de fallar el primer per mostrar-lo a l'usuari
                            if (string.IsNullOrWhiteSpace(errors))
                            {
                                // The heading is added only once, before the first failing pair;
                                // every failure then appends its source and destination.
                                errors += "Error al copiar els arxius\r\n";
                            }

                            errors += $"\r\n{arxiu2.Origen}\r\n{arxiu2.Desti}" + "\r\n";
                        }
                    }

                    ++arxius;
                    //Actualitzar el label amb el numero d'arxius
                    AssignarTextLabel(arxCount, arxius);
                    // Integer percentage: with 3 files it reports 33, 66, then 100.
                    bgWorker.ReportProgress(arxius * 100 / actualitzador.Arxius.Count);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                // A failure here, such as a missing manifest, bad JSON or a bad icon, also fills
                // errors, so the program will not be launched.
                errors += ex.Message;
                MessageBox.Show(ex.Message);
            }
        }
        private void bgWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            TractarJSON("actualitzar.json");
        }

        private void bgWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            pgBar.Value = e.ProgressPercentage;
        }
        private void bgWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            //Comprovo que la versió de l'arxiu sigui igual a la que volem actualitzar
            if (!string.IsNullOrWhiteSpace(pOrigen))
            {
                // Both version reads run on the UI thread after the worker finishes, so every copy
                // has been attempted by then.
                var fvOrigen = FileVersionInfo.GetVersionInfo(pOrigen);
                var fvDestino = FileVersionInfo.GetVersionInfo(obrir);

                if (fvOrigen.ProductVersion != fvDestino.ProductVersion)
                {
                    MessageBox.Show("El programa no s'ha actualitzat correctament", "ValletoOnline");
                    // A mismatch writes a timestamp one day ahead, in yyyyMMdd HH:mm:ss format, to
                    // a "blockupdate" file in the current directory.
                    File.WriteAllText("blockupdate", DateTime.Now.AddDays(1).ToString("yyyyMMdd HH:mm:ss"));
                }
            }

            // The 5-second waits run on their own thread, which keeps the UI thread free to handle
            // the close request.
            new Thread(ObrirTancarProgramaMostrarError).Start();
        }

        private void ObrirTancarProgramaMostrarError()
        {
            if (string.IsNullOrWhiteSpace(errors))
            {
                Process.Start(obrir);
                // The form stays visible for 5 s after launch, then closes through a marshalled
                // call because this is not the UI thread.
                Thread.Sleep(5000);
                TancarFormulari();
            }
            else
            {
                // Missatge d'error
                Thread.Sleep(5000);
                MessageBox.Show(errors,"Error al copiar els següents arxius");
            }
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Escape closes the form only after the worker has finished, so a copy run is not
            // interrupted.
            if (keyData == Keys.Escape && !bgWorker.IsBusy)
            {
                Close();
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        public Image Base64ToImage(string base64String)
        {
            byte[] imageBytes = Convert.FromBase64String(base64String);
            // GDI+ necessita el flux obert mentre visqui la imatge
            MemoryStream ms = new MemoryStream(imageBytes, 0,imageBytes.Length);
            return Image.FromStream(ms, true);
        }
        private void TancarFormulari()
        {
            if (this.InvokeRequired)
            {
                // BeginInvoke queues the close on the UI thread without blocking this background
                // thread.
                this.BeginInvoke(new MethodInvoker(() => {
                    Close();
                }));
            }
            else
            {
                Close();
            }
        }

        #region Assignar text i imatge
        private void AssignarTextLabel(string text)
        {
            // Called from the worker thread during TractarJSON, so the assignment is queued on the
            // UI thread.
            if (lblPrograma.InvokeRequired)
            {
                lblPrograma.BeginInvoke(new MethodInvoker(() => {
                    lblPrograma.Text = text;
                }));
            }
            else
            {
                lblPrograma.Text = text;
            }
        }

        private void AssignarTextLabel(int arxius, int progres = 1)
        {
            // The text is built before marshalling, so the queued call shows the count as it was
            // at this call.
            var text = $"{progres}/{arxius}";
            if (lblProgress.InvokeRequired)
            {
                lblProgress.BeginInvoke(new MethodInvoker(() => {
                    lblProgress.Text = text;
                }));
            }
            else
            {
                lblProgress.Text = text;
            }
        }

        private void AssignarTextLabel(TimeSpan timeRemaining)
        {
            // Only the hours component is shown, so whole days of a long estimate are dropped.
            var text = timeRemaining.ToString(@"hh\:mm\:ss\:ffff");
            if (lblTemps.InvokeRequired)
            {
                lblTemps.BeginInvoke(new MethodInvoker(() => {
                    lblTemps.Text = text;
                }));
            }
            else
            {
                lblTemps.Text = text;
            }
        }
        private void AssignarImatge(string icona)
        {
            // Decoding runs on the calling thread; only the assignment is moved to the UI thread.
            var img = Base64ToImage(icona);
            if (pbIcona.InvokeRequired)
            {
                pbIcona.BeginInvoke(new MethodInvoker(() => {
                    pbIcona.Image = img;
                }));
            }
            else
            {
                pbIcona.Image = img;
            }
        }
        #endregion
    }
}
