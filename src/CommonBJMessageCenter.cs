// MobileSDK.cs names this namespace in a using directive but uses nothing from it; the declaration
// only makes the namespace exist.
namespace Common.BJMessageCenter
{
}
