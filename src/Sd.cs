// The namespaces that some popup files import; the classes they use are global.
namespace Sd
{
}

namespace Sd.Tools
{
}
