// Stand-in for the maker's subscription server, which can't be had here: it answers unpaid.
namespace Braririx.Common
{
}
