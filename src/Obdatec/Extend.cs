// The layer's extension namespaces, imported by its files (Wb is the layer's earlier name). What
// they held (MonoSingleton, Sound) is in Obdatec itself, which both kinds of importer can see.
namespace Obdatec.Extend
{
}

namespace Wb.Extend
{
}
