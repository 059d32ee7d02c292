// Stand-in for the SmartFoxServer 2X client: src only imports these namespaces and calls nothing,
// so each holds one empty type.
namespace Sfs2X {
	public class SmartFox {
	}
}

namespace Sfs2X.Core {
	public class BaseEvent {
	}
}

namespace Sfs2X.Requests {
	public class LoginRequest {
	}
}

namespace Sfs2X.Entities {
	public class Room {
	}
}

namespace Sfs2X.Util {
	public class ConfigData {
	}
}

namespace Sfs2X.Entities.Data {
	public class SFSObject {
	}
}
