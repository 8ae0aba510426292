/*
 * Finds installed apps and returns them as a list of string pairs.
 */
using System;
using System.Collections.Generic;

namespace Nordato.Domain.Common.Products
{
    public interface IInstalledProductFinder
    {
        IList<Tuple<string, string>> FindInstalledNordatoApps();
    }
}
