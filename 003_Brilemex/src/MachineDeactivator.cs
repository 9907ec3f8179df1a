/*
 * Removes one machine's activation from the license server with an authenticated HTTP DELETE. The
 * constructor only builds the iterator, so nothing is sent until the caller runs Coroutine, for
 * example with StartCoroutine. Callers then wait for IsComplete, after which a null ErrorMessage
 * means success.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Collections;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;

namespace Brilemex
{
    public sealed class MachineDeactivator
    {
        public IEnumerator Coroutine { get; }
        public string ErrorMessage { get; private set; }
        public bool IsComplete { get; private set; }

        public MachineDeactivator(string email, string licenseKey, string machineId)
        {
            Coroutine = Execute(email, licenseKey, machineId);
        }

        IEnumerator Execute(string email, string licenseKey, string machineId)
        {
            using (HttpRequestMessage deactivateRequest =
                new HttpRequestMessage(HttpMethod.Delete, $"{Hosts.License}/activations/{machineId}"))
            {
                deactivateRequest.Headers.Authorization =
                    new AuthenticationHeaderValue("Basic",
                    Convert.ToBase64String(Encoding.UTF8.GetBytes($"{email}:{licenseKey}")));

                // Drops every character other than letters, digits, hyphens and periods, so "1.2
                // beta" becomes "1.2beta" and the header value stays a single token.
                string productVersion =
                    System.Text.RegularExpressions.Regex.Replace(Application.version, @"[^a-zA-Z0-9\-.]", "");

                deactivateRequest.Headers.UserAgent.Add(new ProductInfoHeaderValue("Brilemex", productVersion));

                Task<HttpResponseMessage> task = LicenseCatalog.Client.SendAsync(deactivateRequest);

                yield return new WaitUntil(() => task.IsCompleted);

                // A faulted or canceled send counts as a network error.
                if (task.IsCompletedSuccessfully)
                {
                    HttpResponseMessage response = task.Result;

                    Task<string> responseBodyTask = response.Content.ReadAsStringAsync();

                    yield return new WaitUntil(() => responseBodyTask.IsCompleted);

                    // Only 204 No Content is success; any other status, 200 included, logs the
                    // body and sets a generic message.
                    if (response.StatusCode != System.Net.HttpStatusCode.NoContent)
                    {
                        string responseBody = responseBodyTask.Result;

                        Debug.LogError(responseBody);

                        ErrorMessage = "Failed to communicate with the license server.";
                    }
                }
                else
                    ErrorMessage = "A network error occurred.";

                // Set on every path once the send finishes, so ErrorMessage is final when this
                // turns true.
                IsComplete = true;
            }
        }
    }
}
