// Namespaces that 017's AddinModule.cs imports but from which it uses no type; nothing in the
// repository fills them. Declared empty so that the using lines resolve.
namespace ELVEDORCommon { }
namespace ELVEDORSharedMemory { }
