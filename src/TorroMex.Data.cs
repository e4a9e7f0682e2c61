// The game's own namespace TorroMex.Data: SDKManager imports it; no type that the code uses lives in it.
namespace TorroMex.Data { }
