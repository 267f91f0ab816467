// Stand-in for the Translatable library that translates the texts, which is not served.
namespace Translatable
{
    public interface ITranslationFactory { }

    public class TranslationFactory : ITranslationFactory { }
}
