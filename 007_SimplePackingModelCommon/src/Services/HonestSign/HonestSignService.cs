/*
 * Supplies the product groups to choose from and the certificates in the current user's personal
 * store. Product groups come from a fixed list that is built on every call and returned as an
 * already completed task. Certificates are read on a background task, wrapped and sorted by
 * expiry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;

namespace SimplePacking.Model.Common.Services.HonestSign;

internal class HonestSignService : IHonestSignService
{
    /// <summary>
    /// The cancellation token is not used, and each call returns a new array, so a caller may
    /// modify its copy freely.
    /// </summary>
    public Task<HonestSignProductGroup[]> GetProductGroupsAsync(CancellationToken ct)
    {
        HonestSignProductGroup[] result =
        {
                new HonestSignProductGroup("milk", 8, 20),
                new HonestSignProductGroup("water", 13, 16),
                new HonestSignProductGroup("beer", 15, 18),
                new HonestSignProductGroup("petfood", 20, 26),
                new HonestSignProductGroup("seafood", 21, 27),
                new HonestSignProductGroup("meat", 25, 32),
                new HonestSignProductGroup("vegetableoil", 33, 51),
                new HonestSignProductGroup("nabeer", 22, 28),
                new HonestSignProductGroup("softdrinks", 23, 29),
                new HonestSignProductGroup("grocery", 37, 43)
        };

        return Task.FromResult(result);
    }

    /// <summary>
    /// StartNew runs the store read off the calling thread; the token is not passed to it.
    /// </summary>
    public Task<HonestSignCertificate[]> GetCertificatesAsync(CancellationToken ct)
        => Task.Factory.StartNew(() =>
        {
            HonestSignCertificate[] certificates;

            using (var store = new X509Store(StoreName.My, StoreLocation.CurrentUser))
            {
                store.Open(OpenFlags.ReadOnly);

                var tempList = new List<HonestSignCertificate>(store.Certificates.Count);

                foreach (var certificate in store.Certificates)
                    tempList.Add(new HonestSignCertificate(certificate));

                store.Close();

                // Sorted ascending by NotAfter, so the certificate that expires first comes first.
                certificates = tempList.OrderBy(x => x.NotAfter).ToArray();
            }

            return certificates;
        });
}
