// The namespaces Util and Util.ArgumentChecking are imported by files of every part; nothing in
// them is called.
namespace Util.ArgumentChecking
{
}
