/*
 * Runs the real updater end to end under xUnit. Each test fills its own temp folder with files and
 * an actualitzar.json, and copies the assembly defining Arxius there as Actualitzador.exe. It
 * starts that assembly with mono, then judges the result from the files on disk, whether the
 * process exits, and the message boxes it answers. Obrir is either a shell script that creates the
 * obert marker or a tiny compiled program carrying a chosen version. Only the last started process
 * is kept in actualitzador, and Dispose kills it and deletes the folder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using JSON;
using Xunit;

namespace Actualitzador.Tests
{
    // Cada prova engega Actualitzador.exe amb mono, a la pantalla X de DISPLAY (xvfb-run), des d'una carpeta temporal
    // amb l'actualitzar.json que escriu i LC_ALL=C (codificació per defecte no UTF-8);
    // els missatges es llegeixen (Ctrl+C, xclip) i es responen amb xdotool.
    public class FrmActualitzadorTests : IDisposable
    {
        /// <summary>
        /// Passed unchanged as the model's Icona on every launch.
        /// </summary>
        const string Icona = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR4nGNgaPj/HwAEggJ/59habAAAAABJRU5ErkJggg==";

        /// <summary>
        /// A random name gives each test its own folder, since xUnit builds a new instance for
        /// every test.
        /// </summary>
        readonly string carpeta = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        /// <summary>
        /// Marker that the Script shell script creates; if it exists, the updater ran Obrir.
        /// </summary>
        readonly string obert;
        /// <summary>
        /// Holds only the process most recently started by Iniciar.
        /// </summary>
        Process actualitzador;

        public FrmActualitzadorTests()
        {
            Directory.CreateDirectory(carpeta);
            obert = Path.Combine(carpeta, "obert");
        }

        public void Dispose()
        {
            if (actualitzador != null && !actualitzador.HasExited)
                actualitzador.Kill();
            // The recursive delete also removes the origen and desti subfolders and any compiled
            // programs.
            Directory.Delete(carpeta, true);
        }

        /// <summary>
        /// Checks that the pair whose destination is Actualitzador.dll ends up with no file there.
        /// The other pairs are copied, including a non-ASCII name under LC_ALL=C.
        /// </summary>
        [Fact]
        public void CopiaElsArxiusMenysLActualitzador()
        {
            Arxiu("origen/a.txt", "nou a");
            Arxiu("origen/b.txt", "nou b");
            Arxiu("origen/Actualitzador.dll", "nou");
            Arxiu("origen/Configuració.txt", "nou c");
            Arxiu("desti/a.txt", "vell a");
            Iniciar(Script(), null, "origen/a.txt", "desti/a.txt", "origen/b.txt", "desti/b.txt", "origen/Actualitzador.dll", "desti/Actualitzador.dll", "origen/Configuració.txt", "desti/Configuració.txt");

            // The window has to close by itself within 30 s after a clean copy.
            Assert.True(actualitzador.WaitForExit(30000));
            Assert.Equal("nou a", File.ReadAllText(Path.Combine(carpeta, "desti/a.txt")));
            Assert.Equal("nou b", File.ReadAllText(Path.Combine(carpeta, "desti/b.txt")));
            Assert.False(File.Exists(Path.Combine(carpeta, "desti/Actualitzador.dll")));
            Assert.Equal("nou c", File.ReadAllText(Path.Combine(carpeta, "desti/Configuració.txt")));
        }

        [Fact]
        public void SenseErrorsObreElProgramaITancaLaFinestra()
        {
            Arxiu("origen/a.txt", "a");
            Iniciar(Script(), null, "origen/a.txt", "a.txt");

            Assert.True(actualitzador.WaitForExit(30000));
            Assert.True(File.Exists(obert));
        }

        /// <summary>
        /// Three runs: mismatched versions, matching versions, then a null Arxius entry. Each one
        /// reuses the same folder and the blockupdate file.
        /// </summary>
        [Fact]
        public void UnaVersioDiferentAvisaIBloquejaLActualitzacio()
        {
            var blockupdate = Path.Combine(carpeta, "blockupdate");
            var obrir = Compilar("2.0");
            // Obrir gets informational version 2.0 and ProgramaOrigen 1.0, so they differ.
            Iniciar(obrir, Compilar("1.0"));

            RespondreMissatge("El programa no s'ha actualitzat correctament");
            Assert.True(actualitzador.WaitForExit(30000));
            // blockupdate must hold a local time in yyyyMMdd HH:mm:ss form.
            var bloqueig = DateTime.ParseExact(File.ReadAllText(blockupdate), "yyyyMMdd HH:mm:ss", CultureInfo.InvariantCulture);
            // The stamp must fall in the minute ending one day from now. For example, checked at
            // 10:00, it must lie between 09:59 and 10:00 the next day.
            Assert.InRange(bloqueig, DateTime.Now.AddDays(1).AddMinutes(-1), DateTime.Now.AddDays(1));

            // Removing the file lets the next run show that equal versions write no block.
            File.Delete(blockupdate);
            Iniciar(obrir, obrir);
            Assert.True(actualitzador.WaitForExit(30000));
            Assert.False(File.Exists(blockupdate));

            // Un arxiu nul a mitja feina: es mostra l'error, es comprova la versió i la finestra queda oberta
            Iniciar(obrir, Compilar("1.0"), null, null);
            // Messages are answered in order: first the exception text caused by the null entry,
            // then the version warning.
            RespondreMissatge("Object reference not set");
            RespondreMissatge("El programa no s'ha actualitzat correctament");
            Assert.True(File.Exists(blockupdate));
            // The process must still be running after 8 s; Dispose kills it afterwards.
            Assert.False(actualitzador.WaitForExit(8000));
        }

        [Fact]
        public void UnaCopiaFallidaEsLlistaIDeixaLaFinestraOberta()
        {
            Arxiu("origen/a.txt", "a");
            Arxiu("origen/b.txt", "b");
            // Only the middle pair's source is missing, so the pairs before and after it still get
            // copied.
            Iniciar(Script(), null, "origen/a.txt", "a.txt", "origen/no-existeix.txt", "no-existeix.txt", "origen/b.txt", "b.txt");

            var missatge = RespondreMissatge("Error al copiar els arxius");
            // A failed pair appears as its full source and destination paths joined by CRLF.
            Assert.Contains(Path.Combine(carpeta, "origen/no-existeix.txt") + "\r\n" + Path.Combine(carpeta, "no-existeix.txt"), missatge);
            Assert.True(File.Exists(Path.Combine(carpeta, "a.txt")) && File.Exists(Path.Combine(carpeta, "b.txt")));
            // If there is no exit within 2 s and no marker, the window stayed open and Obrir was
            // not run.
            Assert.False(actualitzador.WaitForExit(2000));
            Assert.False(File.Exists(obert));
        }

        [Fact]
        public void EscapeTancaLaFinestraAcabadaLaFeina()
        {
            Iniciar(Script(), null, "no-existeix.txt", "no-existeix-copia.txt");
            RespondreMissatge("Error al copiar els arxius");

            // Escape is sent again every round, about 1.3 s apart, until the process exits or
            // Esperar's 30 s run out.
            Assert.True(Esperar(() =>
            {
                // --sync waits until the window whose name contains Actualitzant has focus before
                // pressing the key.
                Executar("xdotool", "search --name Actualitzant windowfocus --sync key Escape");
                return actualitzador.WaitForExit(1000);
            }));
        }

        /// <summary>
        /// origensIDestins is read in pairs. ("a", "b") becomes one entry with both paths under
        /// carpeta. A null at an even index adds a null entry and skips its partner, and an odd
        /// count with a non-null last item throws on i + 1.
        /// </summary>
        void Iniciar(string obrir, string programaOrigen, params string[] origensIDestins)
        {
            var arxius = new List<Arxius>();
            for (int i = 0; i < origensIDestins.Length; i += 2)
                arxius.Add(origensIDestins[i] == null ? null : new Arxius { Origen = Path.Combine(carpeta, origensIDestins[i]), Desti = Path.Combine(carpeta, origensIDestins[i + 1]) });
            var model = new JSON.Actualitzador { Programa = "Prova", Icona = Icona, Arxius = arxius, Obrir = obrir, ProgramaOrigen = programaOrigen };

            // Written to carpeta, which is the working directory of the launched process.
            File.WriteAllText(Path.Combine(carpeta, "actualitzar.json"), JSONSerializer<JSON.Actualitzador>.Serialize(model));
            // Overwrite is enabled because one test can launch several times.
            File.Copy(typeof(Arxius).Assembly.Location, Path.Combine(carpeta, "Actualitzador.exe"), true);
            // The process is not awaited here; callers wait for it or answer its messages.
            actualitzador = Process.Start(new ProcessStartInfo("mono", "Actualitzador.exe") { WorkingDirectory = carpeta, UseShellExecute = false, EnvironmentVariables = { ["LC_ALL"] = "C" } });
        }

        string Arxiu(string nom, string text)
        {
            var cami = Path.Combine(carpeta, nom);
            // Parent folders are created first, so nested names such as origen/a.txt work.
            Directory.CreateDirectory(Path.GetDirectoryName(cami));
            File.WriteAllText(cami, text);
            return cami;
        }

        // Obrir: un script que deixa el marcador obert
        string Script()
        {
            var script = Arxiu("obrir.sh", $"#!/bin/sh\ntouch '{obert}'\n");
            // Made executable so it can be started directly as Obrir.
            Executar("chmod", "+x " + script);
            return script;
        }

        // Un programa de mono amb la versió de producte donada
        string Compilar(string versio)
        {
            // Doubled braces are literal braces in the interpolated string. The program does
            // nothing; only its informational version matters, and each call overwrites
            // programa.cs.
            var font = Arxiu("programa.cs", $"[assembly: System.Reflection.AssemblyInformationalVersion(\"{versio}\")]\nclass P {{ static void Main() {{ }} }}");
            var exe = Path.Combine(carpeta, $"programa{versio}.exe");
            // The output is named by version, so 1.0 and 2.0 builds sit side by side; repeating a
            // version rebuilds the same file.
            Executar("mcs", $"-out:{exe} {font}");
            return exe;
        }

        // Espera el missatge que conté el text (al centre de la pantalla), en torna el text copiat i el respon amb Retorn
        string RespondreMissatge(string text)
        {
            // Width and height split on whitespace; for example, 1024 768 puts the pointer at 512
            // 384.
            var mida = Executar("xdotool", "getdisplaygeometry").Split();
            var missatge = "";
            Assert.True(Esperar(() =>
            {
                Executar("xdotool", $"mousemove {int.Parse(mida[0]) / 2} {int.Parse(mida[1]) / 2} key ctrl+c");
                missatge = Executar("xclip", "-o -selection clipboard");
                return missatge.Contains(text);
            }), "cap missatge: " + text);
            // Return is pressed only after the matching text was found; otherwise the assertion
            // has already failed.
            Executar("xdotool", "key Return");
            return missatge;
        }

        static bool Esperar(Func<bool> condicio)
        {
            // Tries the condition, then sleeps 300 ms, until 30 s from the start. Time spent
            // inside the condition counts against the same limit.
            for (var fi = DateTime.Now.AddSeconds(30); DateTime.Now < fi; Thread.Sleep(300))
                if (condicio())
                    return true;
            return false;
        }

        static string Executar(string programa, string arguments)
        {
            var proces = Process.Start(new ProcessStartInfo(programa, arguments) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
            // Waits up to 10 s and kills the program on timeout, then returns whatever standard
            // output it produced.
            if (!proces.WaitForExit(10000))
                proces.Kill();
            return proces.StandardOutput.ReadToEnd();
        }
    }
}
