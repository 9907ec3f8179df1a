/*
 * Activates a license against the license server as a Unity coroutine. The constructor only
 * creates the iterator, and a caller drives ActivationSteps until IsComplete turns true. The
 * iterator picks a machine name, collects platform details and sends a PUT with Basic credentials.
 * It yields WaitUntil while the send task and the body-read task run, then sets either
 * ActiveLicense on success or Outcome with a failure kind, an optional list of existing
 * activations and a message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Brilemex {
	public sealed class LicenseActivator {
	    /// <summary>
	    /// Iterator bodies are lazy, so no work or network traffic starts until the caller first
	    /// advances this enumerator; the same instance is returned every time, so it can be driven
	    /// through only once.
	    /// </summary>
	    private readonly IEnumerator _enumerator;

	    public LicenseActivator(string email, string licenseKey, string machineFingerprint) {
	        _enumerator = Activation(email, licenseKey, machineFingerprint);
	    }

	    public IEnumerator ActivationSteps => _enumerator;
	    /// <summary>
	    /// Stays false while the request is in flight and becomes true once either result property
	    /// is assigned.
	    /// </summary>
	    public bool IsComplete => ActiveLicense != null || Outcome.HasValue;

	    /// <summary>
	    /// Null until a failure path finishes; Activations is non-null only for
	    /// MaxActivationsExceeded.
	    /// </summary>
	    public (ValidationOutcome Result, List<DeviceActivation>? Activations, string Message)? Outcome { get; private set; }
	    public LicenseActivation ActiveLicense { get; private set; }

	    private IEnumerator Activation(string email, string licenseKey, string fingerprint) {
	        // Starts blank so each fallback below runs only if the one before threw or gave a
	        // blank name; for example, if Environment.MachineName throws, Dns.GetHostName is
	        // tried, then SystemInfo.deviceName.
	        var machineName = "";
	        try {
	            if (string.IsNullOrWhiteSpace(machineName)) machineName = Environment.MachineName;
	        } catch { }

	        try {
	            if (string.IsNullOrWhiteSpace(machineName)) machineName = Dns.GetHostName();
	        } catch { }

	        try {
	            if (string.IsNullOrWhiteSpace(machineName)) machineName = SystemInfo.deviceName;
	        } catch { }

	        // One try wraps every entry, so the first property that throws stops collection; the
	        // dictionary keeps only the entries added before it and the request is still sent.
	        var platformInfo = new Dictionary<string, string>();
	        try {
	            platformInfo["machineName"] = Environment.MachineName;
	            platformInfo["userName"] = Environment.UserName;
	            platformInfo["hostname"] = Dns.GetHostName();
	            platformInfo["frameworkDescription"] = RuntimeInformation.FrameworkDescription;
	            platformInfo["osArchitecture"] = RuntimeInformation.OSArchitecture.ToString();
	            platformInfo["processArchitecture"] = RuntimeInformation.ProcessArchitecture.ToString();
	            platformInfo["currentCultureName"] = CultureInfo.CurrentCulture.Name;
	            platformInfo["CurrentUICultureName"] = CultureInfo.CurrentUICulture.Name;
	            platformInfo["deviceModel"] = SystemInfo.deviceModel;
	            platformInfo["deviceName"] = SystemInfo.deviceName;
	            platformInfo["deviceType"] = SystemInfo.deviceType.ToString();
	            platformInfo["operatingSystem"] = SystemInfo.operatingSystem;
	            platformInfo["graphicsDeviceName"] = SystemInfo.graphicsDeviceName;
	            platformInfo["graphicsDeviceType"] = SystemInfo.graphicsDeviceType.ToString();
	            platformInfo["graphicsDeviceVendor"] = SystemInfo.graphicsDeviceVendor;
	            platformInfo["graphicsDeviceVersion"] = SystemInfo.graphicsDeviceVersion;
	            platformInfo["graphicsDeviceID"] = SystemInfo.graphicsDeviceID.ToString();
	            platformInfo["graphicsDeviceVendorID"] = SystemInfo.graphicsDeviceVendorID.ToString();
	        } catch { }

	        // The anonymous type's property names become the JSON keys machineName, fingerprint
	        // and platformInfo.
	        using var requestBody = new StringContent(
	            JsonSerializer.Serialize(new { machineName, fingerprint, platformInfo }),
	            Encoding.UTF8,
	            "application/json");

	        using var request = new HttpRequestMessage(HttpMethod.Put, $"{Hosts.License}/activations") { Content = requestBody };

	        // Basic scheme: the UTF-8 bytes of "email:licenseKey", base64-encoded.
	        request.Headers.Authorization = new AuthenticationHeaderValue("Basic",
	            Convert.ToBase64String(Encoding.UTF8.GetBytes($"{email}:{licenseKey}")));

	        // Drops every character except letters, digits and dots, so a version like
	        // "1.2.0-beta" is sent as "1.2.0beta".
	        request.Headers.UserAgent.Add(
	            new ProductInfoHeaderValue("Brilemex", Regex.Replace(Application.version, "[^a-zA-Z0-9.]", "")));

	        var task = LicenseCatalog.Client.SendAsync(request);

	        // Yielding lets Unity re-check the task each frame instead of blocking the main thread
	        // on the request.
	        yield return new WaitUntil(() => task.IsCompleted);

	        // A faulted or canceled send skips to the final else and is reported as a network
	        // error.
	        if (task.IsCompletedSuccessfully) {
	            var response = task.Result;
	            var responseBodyTask = response.Content.ReadAsStringAsync();

	            yield return new WaitUntil(() => responseBodyTask.IsCompleted);

	            // A 200 response can still carry a failure; the JSON status field decides the
	            // outcome.
	            if (response.StatusCode is HttpStatusCode.OK) {
	                try {
	                    var root = JsonDocument.Parse(responseBodyTask.Result).RootElement;
	                    var status = root.GetProperty("status").GetString();

	                    switch (status) {
	                        case "OK":
	                            var product = LicenseCatalog.GetLicenseType(root.GetProperty("productCode").GetString());
	                            ActiveLicense = new LicenseActivation(product, email, licenseKey, fingerprint, DateTime.Now);
	                            break;
	                        case "MAX_ACTIVATIONS_EXCEEDED":
	                            var list = new List<DeviceActivation>();

	                            // A missing name or fingerprint property throws and is reported as
	                            // Rejected by the catch below; a JSON null value becomes an empty
	                            // string.
	                            foreach (var element in root.GetProperty("activations").EnumerateArray()) {
	                                list.Add(new(element.GetProperty("name").GetString() ?? "",
	                                    element.GetProperty("fingerprint").GetString() ?? ""));
	                            }

	                            Outcome = (ValidationOutcome.MaxActivationsExceeded, list,
	                                "Max license activations exceeded.");

	                            break;
	                        case "LICENSE_NOT_ACTIVE":
	                            Outcome = (ValidationOutcome.Unauthorized, null, "License is suspended.");
	                            break;
	                        default:
	                            // Unrecognized status strings are logged before being reported to
	                            // the user as a communication failure.
	                            Debug.LogError(status);

	                            Outcome = (ValidationOutcome.UnknownStatus, null,
	                                "Failed to communicate with the license server.");

	                            break;
	                    }
	                } catch (Exception e) {
	                    // Malformed JSON, a missing property or an unknown product code all end up
	                    // here.
	                    Debug.LogException(e);

	                    Outcome = (ValidationOutcome.Rejected, null,
	                        "Failed to communicate with the license server.");
	                }
	            } else if (response.StatusCode is HttpStatusCode.Unauthorized) {
	                // For 401 the server's response body is passed through as the user-facing
	                // message.
	                Outcome = (ValidationOutcome.Unauthorized, null, responseBodyTask.Result);
	            } else {
	                Debug.LogError(responseBodyTask.Result);

	                Outcome = (ValidationOutcome.Rejected, null,
	                    "Failed to communicate with the license server.");
	            }
	        } else {
	            Outcome = (ValidationOutcome.Rejected, null, "A network error occurred.");
	        }
	    }

	    /// <summary>
	    /// Only failure kinds; success is signalled by ActiveLicense being set.
	    /// </summary>
	    public enum ValidationOutcome {
	        MaxActivationsExceeded,
	        Unauthorized,
	        UnknownStatus,
	        Rejected,
	    }

	    /// <summary>
	    /// One device already holding an activation, as listed by the server when the activation
	    /// limit is reached.
	    /// </summary>
	    public sealed record DeviceActivation(
	        string Name,
	        string Fingerprint);
	}
}
