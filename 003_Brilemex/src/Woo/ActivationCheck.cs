/*
 * Checks a license activation against a remote licensing service, written as a Unity coroutine.
 * The constructor only builds the enumerator, so the caller must iterate Routine. When that
 * routine finishes normally, exactly one outcome is set: ActiveActivation if the server lists this
 * activation's instance, otherwise StatusMessage explaining why not.
 */
using System;
using System.Collections;
using System.Text.Json;
using UnityEngine.Networking;

namespace Brilemex.Woo
{
    public sealed class ActivationCheck
    {
        public IEnumerator Routine => routine;
        /// <summary>
        /// Becomes true once either outcome is set, and stays false while the request is in flight.
        /// </summary>
        public bool HasOutcome => ActiveActivation != null || StatusMessage != null;
        public string StatusMessage { get; private set; }
        public Activation ActiveActivation { get; private set; }
        private readonly IEnumerator routine;
        /// <summary>
        /// Only creates the iterator; the request is sent on the first MoveNext of Routine.
        /// </summary>
        public ActivationCheck(Activation activation)
        {
            routine = CheckActivation(activation);
        }
        /// <summary>
        /// Email and license key are data-escaped, so characters such as &amp; or @ can't break the
        /// query string.
        /// </summary>
        private static string BuildCheckUrl(string email, string licenseKey)
        {
            return "https://licensing.example/pilotprogram/?wc-api=software-api" +
                    $"&request=check" +
                    $"&product_id={Uri.EscapeUriString("PIlOTPROGRAM2022")}" +
                    $"&email={Uri.EscapeDataString(email)}" +
                    $"&license_key={Uri.EscapeDataString(licenseKey)}";
        }
        private IEnumerator CheckActivation(Activation activation)
        {
            var request = UnityWebRequest.Get(BuildCheckUrl(
                activation.P34b3f8442d6921858b58445a0c6e9ecd690ec5de72ac7695047867c3f86fad90,
                activation.P6a01ff3b5b28e5a9e90cdfaf07430168bfc5e1be0990b4e085e3384b01380b86
            ));

            yield return request.SendWebRequest();

            if (request.result == UnityWebRequest.Result.Success)
            {
                // A missing success, activations, instance or error property, or a wrong JSON
                // type, throws and is turned into a status message below.
                try
                {
                    var jsonDocument = JsonDocument.Parse(request.downloadHandler.text);
                    if (jsonDocument.RootElement.GetProperty("success").GetBoolean())
                    {
                        var activations = jsonDocument.RootElement.GetProperty("activations").EnumerateArray();
                        foreach (var element in activations)
                        {
                            // The first activation whose instance id equals this activation's id
                            // counts as a match and stops the search.
                            if (element.GetProperty("instance").GetString() == activation.P0b146c9c61eb87077cf805cd6451474c7ea33a72608b852541f21141f8cc5102)
                            {
                                ActiveActivation = activation;
                                break;
                            }
                        }

                        if (ActiveActivation == null)
                            StatusMessage = "This machine has not been activated.";
                    }
                    else
                    {
                        var error = jsonDocument.RootElement.GetProperty("error");
                        // GetString returns null for a JSON null, so the fallback text applies
                        // then.
                        StatusMessage = error.GetString() ?? "Invalid response from license server. `error` must not be null on errors.";
                    }
                }
                catch (Exception e)
                {
                    StatusMessage = $"Invalid response from license server: \"{e.Message}\".";
                }
            }
            else
            {
                // Transport or HTTP failures use the request's error text or a default, and the
                // no-connection suffix is always appended.
                StatusMessage = request.error ?? "Failure to connect to license server.";
                StatusMessage += " No connection flag";
            }
        }
    }
}
