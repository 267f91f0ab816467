// Stand-in for the SystemWrapper library's wrapper of System.Environment, which is not served.
namespace SystemInterface
{
    public interface IEnvironment { }
}

namespace SystemWrapper
{
    public class EnvironmentWrap : SystemInterface.IEnvironment { }
}
