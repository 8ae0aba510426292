// A namespace that AddinModule.Types.cs imports but from which no type is used; nothing in the
// repository fills it. Declared empty so that the using line resolves.
namespace CalroZa.Properties { }
