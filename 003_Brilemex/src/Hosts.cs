/*
 * Loads a signed, versioned JSON manifest of service base addresses and policies, and applies
 * those policies to settings, announcements and module overrides. Bootstrap runs before the first
 * scene: it loads persisted state, re-verifies the cached manifest blob and applies setting
 * overrides. It then starts a coroutine that tries each bootstrap URL and accepts only a strictly
 * newer verified manifest. A policy takes effect only when ConstraintsMatch passes for the running
 * app, the clock, the install date and the license product. Persisted state is an immutable
 * record; each change goes through a `with` copy whose Save makes it the current state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Numerics;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using UnityEngine;

namespace Brilemex {
    /// <summary>
    /// Shares static state across the whole process; IsReady turns true only once the network
    /// refresh coroutine has finished, whether or not any fetch succeeded.
    /// </summary>
    public static class Hosts {
        /// <summary>
        /// Replaced wholesale by State.Save, which assigns `this` here, so code never mutates a
        /// State in place.
        /// </summary>
        static State state = new State();
        /// <summary>
        /// Starts as a built-in default so the public getters work before Bootstrap; swapped only
        /// for a manifest that passed ParseVerified.
        /// </summary>
        static Manifest manifest = new Manifest();

        private static string StatePath => Path.Combine(Paths.PersistentDataPath, "Hosts.state");

        /// <summary>
        /// Base64 DER SubjectPublicKeyInfo; ParseRsaPublicKey decodes it each time a manifest is
        /// verified.
        /// </summary>
        const string DEFAULT_SIGNING_PUBLIC_KEY_BASE64 =
            "MIIBIjANBgkqhkiG9w0BAQEFAAOCAQ8AMIIBCgKCAQEAqruf9jnQ1x4dBKwSClax4tCpJKsmmWF3lwp+KVvSe9CoDEuI54GLdVTSG+DPPfwxgmEdAc1NgT8hPrgu/Hk6OA1fEX+q2XcjYUR+7jgppxgX0k4Cl2AJHydJOsHe64K/uFPhAo/HGGDoaYDzlbqVTeKdLhbVD1QQCGxCEpvizQb302Nc44ZnoTwRVIZ1owP1KydTasiH0xraNh+7ESOugLUyqhEC8VuHCcqqw6ZiiAMoUuuY2KXizKlfq3BMJFDQKJMrR/N7mNnBV6N5V3bMxPNMoK1HFptJOq/gb0A+Vr17SEhH5a5ev6c5ApdjFW7gI3PbcX7/VYSBXtgexed8HwIDAQAB";

        /// <summary>
        /// Lives in memory only, so announcements dismissed once reappear on the next launch.
        /// </summary>
        static readonly HashSet<string> dismissedOnce = new();

        /// <summary>
        /// The enum converters write and read the names in JsonEnumName attributes rather than
        /// member names. WhenWritingNull keeps unset optional fields such as a button's Url out of
        /// the saved state file.
        /// </summary>
        static readonly JsonSerializerOptions jsonSerializerOptions = new() {
            WriteIndented = true,
            DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
            Converters = {
                new JsonEnumNameConverter<AnnouncementSeverity>(),
                new JsonEnumNameConverter<ButtonAction>(),
                new JsonEnumNameConverter<SettingOverrideMode>(),
            },
        };

        /// <summary>
        /// The three base addresses come from the active manifest, falling back to the Manifest
        /// initializers when it omits them.
        /// </summary>
        public static string Modules => manifest.Modules2;

        public static string License => manifest.License2;

        public static string Updates => manifest.Updates2;

        static bool isReady;

        public static bool IsReady => isReady;

        public static int ManifestVersion => manifest.Version;

        public static IReadOnlyList<Policy> Policies => manifest.Policies2;

        /// <summary>
        /// Re-evaluated on every read, so results change as time-based constraints pass or
        /// dismissals are recorded. An announcement is excluded if its id was dismissed either
        /// permanently or for this session.
        /// </summary>
        public static IReadOnlyList<Announcement> PendingAnnouncements =>
        manifest.Policies2
        .Where(ConstraintsMatch)
        .SelectMany(p => p.Announcements)
        .Where(a => !state.DismissedForever.Contains(a.Id))
        .Where(a => !dismissedOnce.Contains(a.Id))
        .ToArray();

        /// <summary>
        /// Returns the first match in policy order, so an earlier matching policy wins for a module
        /// name. Returns null when no matching policy names the module; names are compared with
        /// ordinal equality.
        /// </summary>
        public static ModuleOverride GetModuleOverride(string moduleName) =>
        manifest.Policies2
        .Where(ConstraintsMatch)
        .SelectMany(p => p.ModuleOverrides)
        .FirstOrDefault(m => m.Name == moduleName);

        public static void DismissAnnouncementOnce(string id) => dismissedOnce.Add(id);

        public static void DismissAnnouncementForever(string id) {
            // Builds a new set with the id appended, so a duplicate id collapses; Save then both
            // installs and persists the copy.
            var copy = state with { DismissedForever = state.DismissedForever.Append(id).ToHashSet() };
            copy.Save();
        }

        /// <summary>
        /// Polls once per frame from a coroutine; it never ends if the refresh coroutine never
        /// reaches its end.
        /// </summary>
        public static IEnumerator WaitForInitialize() {
            while (!isReady) {
                yield return null;
            }
        }

        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
        static void Bootstrap() {
            // Must run first because the next line reads state.ManifestBlob. On a first launch
            // that blob is empty, ParseVerified returns null and the default manifest is used.
            State.Load();
            manifest = Manifest.ParseVerified(state.ManifestBlob) ?? new Manifest();
            // Forces the Settings static constructor to run before ApplyOverrides calls
            // Settings.IsRegistered and the apply methods.
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Settings).TypeHandle);
            ApplyOverrides();

            // The hidden GameObject kept by DontDestroyOnLoad hosts the refresh coroutine, so
            // scene loads do not stop it.
            var go = new GameObject("Hosts") { hideFlags = HideFlags.HideAndDontSave };
            UnityEngine.Object.DontDestroyOnLoad(go);
            go.AddComponent<Runner>().StartCoroutine(RefreshFromNetwork());
        }

        /// <summary>
        /// Has no members; it only exists so a MonoBehaviour can call StartCoroutine.
        /// </summary>
        private sealed class Runner : MonoBehaviour { }

        static System.Collections.IEnumerator RefreshFromNetwork() {
            // The client is disposed when the coroutine ends. Each request gets 15 seconds, and
            // bodies over 10 MiB fail the task rather than being buffered.
            using var http = new HttpClient {
                Timeout = TimeSpan.FromSeconds(15),
                MaxResponseContentBufferSize = 10 * 1024 * 1024,
            };

            // URLs come from the manifest active at start, either the cached verified one or the
            // defaults. They are tried in order until one yields a newer version.
            foreach (var url in manifest.BootstrapUrls) {
                var task = http.GetByteArrayAsync(url);
                // Waits frame by frame without blocking the main thread; the task runs on the
                // thread pool.
                yield return new UnityEngine.WaitUntil(() => task.IsCompleted);
                if (task.IsCompletedSuccessfully) {
                    var fetched = Manifest.ParseVerified(task.Result);
                    // Accepts only a strictly greater version: cached version 4 with a fetched
                    // version 4 or 3 is ignored, and the next URL is tried.
                    if (fetched != null && fetched.Version > manifest.Version) {
                        manifest = fetched;
                        // Stores the raw payload, signature line included, so the next launch
                        // verifies it again before use.
                        var s = state with { ManifestBlob = task.Result };
                        s.Save();
                        // Re-applies settings at once, so settings change mid-session while
                        // announcements and module overrides reflect the new manifest on their
                        // next read.
                        ApplyOverrides();
                        Debug.Log($"Hosts: updated to manifest version={fetched.Version} from {url}.");
                        break;
                    }
                } else {
                    Debug.LogWarning($"Hosts: fetch {url} failed: {task.Exception?.Message}");
                }
            }

            // Set after every URL has been tried or a newer manifest was found, even when every
            // fetch failed.
            isReady = true;
        }

        /// <summary>
        /// Rebuilds both maps from scratch on each call. Matching policies are walked in order, and
        /// the indexer assignment means the last policy naming a key wins: policies setting "k" to
        /// "a" then "b" yield "b".
        /// </summary>
        static void ApplyOverrides() {
            var defaults = new Dictionary<string, string>();
            var managed = new Dictionary<string, string>();

            foreach (var policy in manifest.Policies2.Where(ConstraintsMatch)) {
                foreach (var o in policy.SettingOverrides) {
                    // Unknown keys are skipped with a warning rather than rejecting the manifest,
                    // unlike the empty-key check in ValidateContent.
                    if (!Settings.IsRegistered(o.Setting)) {
                        Debug.LogWarning($"Hosts: settingOverride targets unknown key '{o.Setting}'; ignoring.");
                        continue;
                    }
                    switch (o.Override) {
                        case SettingOverrideMode.Default:
                            defaults[o.Setting] = o.Value;
                            break;
                        case SettingOverrideMode.Always:
                            managed[o.Setting] = o.Value;
                            break;
                    }
                }
            }

            // Locked values are passed before defaults; both calls receive the full maps, even
            // when empty.
            Settings.ApplyLockedValues(managed);
            Settings.ApplyDefaultValues(defaults);
        }

        /// <summary>
        /// Every present constraint must pass and an absent one imposes no limit. Time bounds are
        /// inclusive: a policy with StartAt equal to now still matches. Install-date bounds compare
        /// against the persisted first-launch time.
        /// </summary>
        static bool ConstraintsMatch(Policy p) {
            if (!VersionInRange(p.MinVersion, p.MaxVersion)) return false;

            if (p.StartAt is { } s && DateTime.UtcNow < s) return false;
            if (p.EndAt is { } e && DateTime.UtcNow > e) return false;

            if (p.InstalledAfter is { } ia && state.FirstLaunch < ia) return false;
            if (p.InstalledBefore is { } ib && state.FirstLaunch > ib) return false;

            // An empty list means any product qualifies. With a list, a missing or failed license
            // lookup excludes the policy, and matching ignores case.
            if (p.LicenseProducts is { Length: > 0 } lp) {
                var product = CurrentLicenseProduct();
                if (product == null || !lp.Contains(product, StringComparer.OrdinalIgnoreCase)) {
                    return false;
                }
            }

            return true;
        }

        static bool VersionInRange(int[]? min, int[]? max) {
            // Skips the app version lookup when the policy sets no bound.
            if (min == null && max == null) return true;

            var current = VersionUtility.GetAppVersion();
            // An unparseable app version counts as in range, so version-limited policies still
            // apply.
            if (current == null) {
                Debug.LogWarning($"Hosts: Application.version='{Application.version}' did not parse; skipping version constraint.");
                return true;
            }

            // Each bound is inclusive: only a strictly lower or strictly higher current version
            // fails.
            if (min != null && VersionUtility.CompareVersions(current, min) < 0) return false;
            if (max != null && VersionUtility.CompareVersions(current, max) > 0) return false;
            return true;
        }

        static string? CurrentLicenseProduct() {
            try {
                // Any exception from the lookup is turned into null, which ConstraintsMatch treats
                // as no product.
                return LicenseActivation.LoadActivation()?.Product?.ToString();
            } catch (Exception ex) {
                Debug.LogWarning($"Hosts: license product lookup failed: {ex.Message}");
                return null;
            }
        }

        /// <summary>
        /// FirstLaunch defaults to the moment of construction, so a state created on first launch
        /// fixes the install time once Load saves it.
        /// </summary>
        private sealed record State {
            [JsonPropertyName("version")]
            public int Version { get; init; } = 1;

            [JsonPropertyName("manifest")]
            public byte[] ManifestBlob { get; init; } = Array.Empty<byte>();

            [JsonPropertyName("firstLaunch")]
            public DateTime FirstLaunch { get; init; } = DateTime.UtcNow;

            [JsonPropertyName("dismissedForever")]
            public IReadOnlyCollection<string> DismissedForever { get; init; } = new HashSet<string>();

            /// <summary>
            /// A missing file or directory is silent; other failures are logged. Either way the
            /// current in-memory state is saved, so an unreadable file is replaced by defaults,
            /// including a new FirstLaunch and an empty dismissal set.
            /// </summary>
            public static void Load() {
                var loaded = false;
                try {
                    string name = File.ReadAllText(StatePath);
                    var parsed = JsonSerializer.Deserialize<State>(name, jsonSerializerOptions);
                    if (parsed != null) {
                        state = parsed;
                        loaded = true;
                    }
                } catch (FileNotFoundException) {
                } catch (DirectoryNotFoundException) {
                } catch (Exception ex) {
                    Debug.LogWarning($"Hosts: failed to load state: {ex.Message}");
                }
                if (!loaded) {
                    state.Save();
                }
            }

            /// <summary>
            /// Makes this record current before writing, so the in-memory state changes even if the
            /// disk write fails. The temp file plus Replace or Move means an interrupted write
            /// leaves the previous state file intact.
            /// </summary>
            public void Save() {
                state = this;
                try {
                    string text = StatePath + ".tmp";
                    File.WriteAllText(text, JsonSerializer.Serialize(this, jsonSerializerOptions));
                    if (File.Exists(StatePath)) {
                        File.Replace(text, StatePath, null);
                    } else {
                        File.Move(text, StatePath);
                    }
                } catch (Exception ex) {
                    Debug.LogWarning($"Hosts: failed to save state: {ex.Message}");
                }
            }
        }

        /// <summary>
        /// The environment variable BRILEMEX_HOSTS (a base URL) points the manifest's default hosts at
        /// one server; unset or empty, the defaults stay as they are.
        /// </summary>
        static string? HostsSetting => Environment.GetEnvironmentVariable("BRILEMEX_HOSTS")?.Trim().TrimEnd('/') is { Length: > 0 } hosts ? hosts : null;

        /// <summary>
        /// Property initializers also run during deserialization, so a fetched manifest that omits
        /// a host or bootstrapUrls gets the same defaults as the built-in one.
        /// </summary>
        private sealed record Manifest {
            [JsonPropertyName("schema")]
            public int Schema { get; init; } = 1;

            [JsonPropertyName("version")]
            public int Version { get; init; } = 1;

            [JsonPropertyName("modules")]
            public string Modules2 { get; init; } = HostsSetting ?? "https://modules.example";

            [JsonPropertyName("license")]
            public string License2 { get; init; } = HostsSetting ?? "https://license.example";

            [JsonPropertyName("updates")]
            public string Updates2 { get; init; } = HostsSetting ?? "https://updates.example";

            /// <summary>
            /// Without the override, two bootstrap URLs are tried in order.
            /// </summary>
            [JsonPropertyName("bootstrapUrls")]
            public string[] BootstrapUrls { get; init; } = HostsSetting is { } hosts ? new[] { hosts + "/manifest" } : new[] { "https://cdn.hosts.example/manifest", "https://mirror.hosts.example/manifest" };

            [JsonPropertyName("policies")]
            public Policy[] Policies2 { get; init; } = Array.Empty<Policy>();

            /// <summary>
            /// Expects two lines: a base64 signature, a newline, then a base64 JSON body, with an
            /// optional trailing CR or LF on each. The signature covers the decoded body bytes and
            /// is checked with RSA PKCS#1 v1.5 over SHA-256 before any JSON is parsed. Every
            /// failure logs a warning and returns null.
            /// </summary>
            public static Manifest? ParseVerified(byte[] payload) {
                if (payload.Length == 0) return null;

                if (string.IsNullOrEmpty(DEFAULT_SIGNING_PUBLIC_KEY_BASE64)) {
                    Debug.LogWarning("Hosts: signing public key is not configured; manifests cannot be verified.");
                    return null;
                }

                try {
                    int newlineIndex = -1;
                    for (int i = 0; i < payload.Length; i++) {
                        if (payload[i] == (byte)'\n') {
                            newlineIndex = i;
                            break;
                        }
                    }
                    // Also rejects a payload whose first byte is the newline, since that leaves an
                    // empty signature line.
                    if (newlineIndex <= 0) {
                        Debug.LogWarning("Manifest missing signature line.");
                        return null;
                    }

                    string sigLine = Encoding.ASCII.GetString(payload, 0, newlineIndex).TrimEnd('\r');
                    int bodyStart = newlineIndex + 1;
                    int bodyLen = payload.Length - bodyStart;
                    if (bodyLen <= 0) {
                        Debug.LogWarning("Manifest missing body.");
                        return null;
                    }

                    // Bad base64 in either line throws FormatException, which the catch below
                    // turns into null.
                    byte[] manifestBytes = Convert.FromBase64String(Encoding.ASCII.GetString(payload, bodyStart, bodyLen).TrimEnd('\r', '\n'));
                    byte[] sig = Convert.FromBase64String(sigLine);

                    using var rsa = RSA.Create();
                    rsa.ImportParameters(ParseRsaPublicKey(Convert.FromBase64String(DEFAULT_SIGNING_PUBLIC_KEY_BASE64)));
                    if (!rsa.VerifyData(manifestBytes, sig, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1)) {
                        Debug.LogWarning("Manifest signature did not verify.");
                        return null;
                    }

                    var parsed = JsonSerializer.Deserialize<Manifest>(manifestBytes, jsonSerializerOptions);
                    if (parsed == null) {
                        Debug.LogWarning("Manifest body did not deserialize.");
                        return null;
                    }
                    // Checked only after verification; an unknown schema is refused even when
                    // correctly signed.
                    if (parsed.Schema != 1) {
                        Debug.LogWarning($"Unsupported manifest schema={parsed.Schema} (this build supports schema=1).");
                        return null;
                    }
                    // One invalid entry rejects the whole manifest, so a partially applied policy
                    // set never becomes active.
                    return ValidateContent(parsed) ? parsed : null;
                } catch (Exception ex) {
                    Debug.LogWarning($"Manifest parse failed: {ex.Message}");
                    return null;
                }
            }

            /// <summary>
            /// Checks required fields only: each announcement needs id, title, body and at least
            /// one button with text. Setting and module overrides need a non-empty key or name.
            /// </summary>
            static bool ValidateContent(Manifest manifest) {
                foreach (var policy in manifest.Policies2) {
                    foreach (var announcement in policy.Announcements) {
                        if (string.IsNullOrEmpty(announcement.Id) ||
                            string.IsNullOrEmpty(announcement.Title) ||
                            string.IsNullOrEmpty(announcement.Body) ||
                            announcement.Buttons.Length == 0) {
                            Debug.LogWarning($"Manifest rejected: announcement missing required fields (id, title, body, buttons): id='{announcement.Id}'.");
                            return false;
                        }
                        foreach (var button in announcement.Buttons) {
                            if (string.IsNullOrEmpty(button.Text)) {
                                Debug.LogWarning($"Manifest rejected: announcement '{announcement.Id}' has a button with empty text.");
                                return false;
                            }
                        }
                    }
                    foreach (var ov in policy.SettingOverrides) {
                        if (string.IsNullOrEmpty(ov.Setting)) {
                            Debug.LogWarning("Manifest rejected: settingOverride with empty setting key.");
                            return false;
                        }
                    }
                    foreach (var ov in policy.ModuleOverrides) {
                        if (string.IsNullOrEmpty(ov.Name)) {
                            Debug.LogWarning("Manifest rejected: moduleOverride with empty name.");
                            return false;
                        }
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Each read consumes bytes from the front of the span. Reading past the end throws, and
        /// ParseVerified's catch handles it.
        /// </summary>
        private ref struct DerReader {
            private ReadOnlySpan<byte> data;
            public DerReader(ReadOnlySpan<byte> data) => this.data = data;

            public void ExpectTag(byte tag) {
                if (data[0] != tag) {
                    throw new CryptographicException($"DER: expected tag 0x{tag:X2}, got 0x{data[0]:X2}");
                }
                data = data.Slice(1);
            }

            /// <summary>
            /// Short form returns the byte itself, such as 0x30 → 48. Long form sets the high bit
            /// and gives the count of following length bytes: 0x82 0x01 0x0A → n=2, len=0x010A=266.
            /// </summary>
            public int ReadLength() {
                byte first = data[0];
                data = data.Slice(1);
                if ((first & 0x80) == 0) return first;
                int n = first & 0x7F;
                int len = 0;
                for (int i = 0; i < n; i++) {
                    len = (len << 8) | data[0];
                    data = data.Slice(1);
                }
                return len;
            }

            public void Skip(int n) => data = data.Slice(n);

            public byte[] ReadBytes(int n) {
                byte[] result = data.Slice(0, n).ToArray();
                data = data.Slice(n);
                return result;
            }
        }

        /// <summary>
        /// Walks SubjectPublicKeyInfo: outer SEQUENCE, AlgorithmIdentifier SEQUENCE (skipped, not
        /// checked), then BIT STRING holding an RSAPublicKey SEQUENCE of modulus and exponent
        /// INTEGERs.
        /// </summary>
        private static RSAParameters ParseRsaPublicKey(byte[] spki) {
            var outer = new DerReader(spki);
            outer.ExpectTag(0x30); outer.ReadLength();
            outer.ExpectTag(0x30); var aid = outer.ReadLength(); outer.Skip(aid);
            outer.ExpectTag(0x03); var bitLen = outer.ReadLength(); outer.Skip(1); // bit-string unused bits byte
            // The bit string length includes the byte already skipped, hence one less.
            byte[] pkcs1 = outer.ReadBytes(bitLen - 1);

            var inner = new DerReader(pkcs1);
            inner.ExpectTag(0x30); inner.ReadLength();
            inner.ExpectTag(0x02); int modLen = inner.ReadLength(); byte[] modulus = inner.ReadBytes(modLen);
            inner.ExpectTag(0x02); int expLen = inner.ReadLength(); byte[] exponent = inner.ReadBytes(expLen);

            return new RSAParameters { Modulus = TrimLeadingZero(modulus), Exponent = TrimLeadingZero(exponent) };
        }

        /// <summary>
        /// DER prefixes a positive INTEGER with 0x00 when its top bit is set, so a 257-byte modulus
        /// beginning 00 becomes the 256-byte value RSAParameters expects. Only one byte is removed.
        /// </summary>
        private static byte[] TrimLeadingZero(byte[] b) =>
        b.Length > 0 && b[0] == 0 ? b[1..] : b;

        /// <summary>
        /// All constraints are optional and checked by ConstraintsMatch; the three action arrays
        /// default to empty so a policy may carry any subset.
        /// </summary>
        public sealed record Policy {
            [JsonPropertyName("minVersion")]
            public int[]? MinVersion { get; init; }

            [JsonPropertyName("maxVersion")]
            public int[]? MaxVersion { get; init; }

            [JsonPropertyName("startAt")]
            public DateTime? StartAt { get; init; }

            [JsonPropertyName("endAt")]
            public DateTime? EndAt { get; init; }

            [JsonPropertyName("installedAfter")]
            public DateTime? InstalledAfter { get; init; }

            [JsonPropertyName("installedBefore")]
            public DateTime? InstalledBefore { get; init; }

            [JsonPropertyName("licenseProducts")]
            public string[] LicenseProducts { get; init; } = Array.Empty<string>();

            [JsonPropertyName("announcements")]
            public Announcement[] Announcements { get; init; } = Array.Empty<Announcement>();

            [JsonPropertyName("settingOverrides")]
            public SettingOverride[] SettingOverrides { get; init; } = Array.Empty<SettingOverride>();

            [JsonPropertyName("moduleOverrides")]
            public ModuleOverride[] ModuleOverrides { get; init; } = Array.Empty<ModuleOverride>();
        }

        public sealed record Announcement {
            [JsonPropertyName("id")]
            public string Id { get; init; } = "";

            [JsonPropertyName("title")]
            public string Title { get; init; } = "";

            [JsonPropertyName("body")]
            public string Body { get; init; } = "";

            [JsonPropertyName("severity")]
            public AnnouncementSeverity Severity { get; init; }

            [JsonPropertyName("buttons")]
            public AnnouncementButton[] Buttons { get; init; } = Array.Empty<AnnouncementButton>();
        }

        public sealed record AnnouncementButton {
            [JsonPropertyName("text")]
            public string Text { get; init; } = "";

            [JsonPropertyName("action")]
            public ButtonAction Action { get; init; }

            [JsonPropertyName("url")]
            public string? Url { get; init; }
        }

        public sealed record SettingOverride {
            [JsonPropertyName("setting")]
            public string Setting { get; init; } = "";

            [JsonPropertyName("value")]
            public string Value { get; init; } = "";

            [JsonPropertyName("override")]
            public SettingOverrideMode Override { get; init; }
        }

        /// <summary>
        /// Version and Removed stay null when the manifest omits them.
        /// </summary>
        public sealed record ModuleOverride {
            [JsonPropertyName("name")]
            public string Name { get; init; } = "";

            [JsonPropertyName("version")]
            public string? Version { get; init; }

            [JsonPropertyName("removed")]
            public bool? Removed { get; init; }
        }

        /// <summary>
        /// Unknown JSON names fall back to the first member of each enum: Info, DismissOnce or
        /// Default.
        /// </summary>
        public enum AnnouncementSeverity { [JsonEnumName("info")] Info, [JsonEnumName("warning")] Warning, [JsonEnumName("critical")] Critical }

        public enum ButtonAction { [JsonEnumName("dismiss-once")] DismissOnce, [JsonEnumName("dismiss-forever")] DismissForever, [JsonEnumName("open-url")] OpenUrl, [JsonEnumName("exit")] Exit }

        public enum SettingOverrideMode { [JsonEnumName("default-value")] Default, [JsonEnumName("always")] Always }

        [AttributeUsage(AttributeTargets.Field)]
        private class JsonEnumNameAttribute : Attribute {
            private readonly string name;
            public JsonEnumNameAttribute(string name) => this.name = name;
            public string Name => name;
        }

        /// <summary>
        /// Builds both lookup tables once per enum type. A member without an attribute or with a
        /// duplicate name throws from the static constructor, which surfaces as a
        /// TypeInitializationException when the converter is first used.
        /// </summary>
        private sealed class JsonEnumNameConverter<T> : JsonConverter<T> where T : struct, Enum {
            static readonly Dictionary<T, string> serialize = new();
            static readonly Dictionary<string, T> deserialize = new(StringComparer.Ordinal);

            static JsonEnumNameConverter() {
                foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Static)) {
                    T value = (T)field.GetValue(null);
                    string? name = field.GetCustomAttribute<JsonEnumNameAttribute>()?.Name;
                    if (name is null) {
                        throw new InvalidOperationException($"{typeof(T).Name} member is missing [JsonEnumName] (value = {Convert.ToInt32(value)})");
                    }
                    if (deserialize.ContainsKey(name)) {
                        throw new InvalidOperationException($"{typeof(T).Name} has duplicate [JsonEnumName(\"{name}\")]");
                    }
                    serialize[value] = name;
                    deserialize[name] = value;
                }
            }

            /// <summary>
            /// A non-string token makes GetString throw, while an unknown string is logged and
            /// mapped to default(T). For SettingOverrideMode, that makes an unrecognised mode act
            /// as default-value.
            /// </summary>
            public override T Read(ref Utf8JsonReader reader, System.Type _, JsonSerializerOptions __) {
                string? name = reader.GetString();
                if (name != null && deserialize.TryGetValue(name, out var value)) {
                    return value;
                }
                Debug.LogWarning($"Hosts: unknown {typeof(T).Name} value '{name}'; falling back to {default(T)}.");
                return default;
            }

            /// <summary>
            /// Throws for values with no declared member, such as an out-of-range integer cast to
            /// T, because no name exists to write.
            /// </summary>
            public override void Write(Utf8JsonWriter writer, T value, JsonSerializerOptions _) {
                if (serialize.TryGetValue(value, out var name)) {
                    writer.WriteStringValue(name);
                    return;
                }
                throw new JsonException($"Unknown {typeof(T).Name}: {value}");
            }
        }
    }
}
