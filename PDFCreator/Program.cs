/*
 * Runs the shared setup entry point with a free-edition bootstrapper factory while a named mutex,
 * requested as initially owned, stays open.
 */
using System;
using System.Threading;
using EditionBase;

namespace PDFCreator
{
    internal class Program
    {
        private static Mutex Mutex;

        [STAThread]
        public static void Main(string[] args)
        {
            using (Mutex = new Mutex(true, "PDFCreator Setup"))
            {
                ProgramBase.Main(args, () => new PDFCreatorFreeBootstrapper());
            }
        }
    }
}
