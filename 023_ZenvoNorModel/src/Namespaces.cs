// The model files import these two namespaces; no type they use lives there, so they are
// declared empty.
namespace ZenvoNor.Shared
{
}

namespace ZenvoNor.Model.Common
{
}
