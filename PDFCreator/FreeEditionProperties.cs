/*
 * Supplies the free edition's name, shown as the main window title and the logo text.
 */
using taldario.PDFCreator.Setup.GUI;

namespace PDFCreator
{
    public class FreeEditionProperties : IEditionProperties
    {
        public string ApplicationName => "PDFCreator Free";
    }
}
