// Namespaces that 014's files import (AddinModule.ReadLabel.cs, AddinModule.Classify.cs) but from which they use no
// type; nothing in the repository fills them. Declared empty so that the using lines resolve.
namespace Belrorix.Classifier.Core.Settings { }
namespace Belrorix.Classifier.ELVEDORClassifier { }
namespace ELVEDORSettings { }
namespace Util { }
namespace LorreRex.ErrorHandling { }
