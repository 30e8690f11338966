// Namespaces that scripts import and that hold nothing they use here.
namespace UnityFramework.Core { }
namespace UnityFramework.Resource { }
namespace ElneTix { }
namespace Constant { }
