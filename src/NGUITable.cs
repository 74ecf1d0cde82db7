// Three guild files name this namespace in a using directive but use nothing from it; the
// declaration only makes the namespace exist.
namespace NGUITable
{
}
