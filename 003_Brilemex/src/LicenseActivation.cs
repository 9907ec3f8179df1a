/*
 * Keeps a license activation record as an immutable value with member-wise equality, and stores it
 * as a six-line text file in the app's persistent data folder. SaveActivation writes a header
 * line, then the email, key, fingerprint, a round-trip timestamp and the product number, in that
 * order. LoadActivation reads the same line positions back and returns null when the file is
 * absent or does not parse. DeleteActivation removes the file and also a PlayerPrefs key.
 * Equality, hashing, ToString, Clone and Deconstruct all cover the same five values.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

namespace Brilemex
{
    public sealed class LicenseActivation : IEquatable<LicenseActivation>
    {
        const string HEADER = "BRILEMEX LICENSE ACTIVATION V2";
        /// <summary>
        /// Zero-based line indices into the file. They must stay in step with the order of the
        /// array built in SaveActivation.
        /// </summary>
        const int LINE_EMAIL = 1;
        const int LINE_LICENSE = 2;
        const int LINE_FINGERPRINT = 3;
        const int LINE_VALIDATED = 4;
        const int LINE_PRODUCT = 5;

        public LicenseActivation(
            LicenseProduct? Product,
            string Email,
            string LicenseKey,
            string MachineFingerprint,
            DateTime LastValidated)
        {
            this.Email = Email;
            this.LastValidated = LastValidated;
            this.LicenseKey = LicenseKey;
            this.MachineFingerprint = MachineFingerprint;
            this.Product = Product;
        }

        /// <summary>
        /// Both Equals and GetHashCode include this type. Because the class is sealed, it is the
        /// same for every instance.
        /// </summary>
        Type EqualityContract
        {
            get { return typeof(LicenseActivation); }
        }

        public string Email { get; }

        public DateTime LastValidated { get; }

        public string LicenseKey { get; }

        public string MachineFingerprint { get; }

        public LicenseProduct? Product { get; }

        public static void DeleteActivation()
        {
            // Any exception from the existence check or the delete is discarded, so the
            // PlayerPrefs key below is removed either way.
            try
            {
                if (File.Exists(FilePath))
                {
                    File.Delete(FilePath);
                }
            }
            catch
            {
            }

            // Also scrub the PlayerPrefs entry.
            PlayerPrefs.DeleteKey("License");
        }

        public static LicenseActivation LoadActivation()
        {
            LicenseActivation activation;

            if (File.Exists(FilePath))
            {
                // This read sits outside the try, so I/O errors here reach the caller instead of
                // being logged.
                string[] lines = File.ReadAllLines(FilePath);
                try
                {
                    // A file with fewer than six lines throws IndexOutOfRangeException on a later
                    // index, and the catch below treats it the same as a wrong header.
                    if (lines[0] != HEADER)
                    {
                        throw new FormatException();
                    }

                    string licenseEmail = lines[LINE_EMAIL];
                    string licenseKey = lines[LINE_LICENSE];
                    string machineFingerprint = lines[LINE_FINGERPRINT];
                    // RoundtripKind restores the Kind written by the "o" format, so a UTC value
                    // saved with a trailing Z loads back as UTC.
                    DateTime lastValidated = DateTime.Parse(
                        lines[LINE_VALIDATED],
                        CultureInfo.InvariantCulture,
                        DateTimeStyles.RoundtripKind);

                    LicenseProduct? product = null;
                    // Save writes the product as a number, and TryParse accepts numeric text. "2"
                    // gives Edition2, while the empty line written for a null product fails and
                    // leaves the product null.
                    if (Enum.TryParse(lines[LINE_PRODUCT], out LicenseProduct parsedProduct))
                    {
                        product = parsedProduct;
                    }

                    activation = new LicenseActivation(
                        product,
                        licenseEmail,
                        licenseKey,
                        machineFingerprint,
                        lastValidated);
                    return activation;
                }
                catch (Exception exception)
                {
                    Debug.LogWarning(
                        $"Failed to load activation from file: {exception}");
                }
            }

            // fallback if load fails or file doesn't exist
            return default;
        }

        /// <summary>
        /// The activation must be non-null. WriteAllLines replaces any existing file in full.
        /// </summary>
        public static void SaveActivation(
            LicenseActivation activation)
        {
            string path = FilePath;
            string[] lines = {
                HEADER,
                activation.Email,
                activation.LicenseKey,
                activation.MachineFingerprint,
                activation.LastValidated.ToString("o", CultureInfo.InvariantCulture),
                ((int?)activation.Product).ToString()
            };
            File.WriteAllLines(path, lines);
        }

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();

            builder.Append("Activation");
            builder.Append(" { ");
            // PrintMembers always returns true, so the output has the form "Activation { Email =
            // ..., Product = ... }".
            if (PrintMembers(builder))
            {
                builder.Append(' ');
            }
            builder.Append('}');

            return builder.ToString();
        }

        bool PrintMembers(StringBuilder builder)
        {
            builder.Append("Email = ");
            builder.Append(this.Email);
            builder.Append(", LastValidated = ");
            // Uses the current culture, unlike the invariant "o" format used when saving.
            builder.Append(this.LastValidated.ToString());
            builder.Append(", LicenseKey = ");
            builder.Append(this.LicenseKey);
            builder.Append(", MachineFingerprint = ");
            builder.Append(this.MachineFingerprint);
            builder.Append(", Product = ");
            builder.Append(this.Product.ToString());
            return true;
        }

        public static bool operator !=(
            LicenseActivation left,
            LicenseActivation right)
        {
            return !(left == right);
        }

        public static bool operator ==(
            LicenseActivation left,
            LicenseActivation right)
        {
            // The reference check makes two nulls equal. After it, a null left means right is
            // non-null, so the result is false without calling Equals.
            return (object)left == right ||
                (object)left != null && left.Equals(right);
        }

        public override int GetHashCode()
        {
            int hashCode = EqualityComparer<Type>.Default.GetHashCode(EqualityContract);
            // Each field is folded in by multiplying the running hash and adding the field's hash.
            // Equal activations therefore hash alike, but swapping two string values changes the
            // result.
            hashCode = (hashCode * -1521134295) + EqualityComparer<string>.Default.GetHashCode(this.Email);
            hashCode = (hashCode * -1521134295) + EqualityComparer<DateTime>.Default.GetHashCode(this.LastValidated);
            hashCode = (hashCode * -1521134295) + EqualityComparer<string>.Default.GetHashCode(this.LicenseKey);
            hashCode = (hashCode * -1521134295) + EqualityComparer<string>.Default.GetHashCode(this.MachineFingerprint);
            hashCode = (hashCode * -1521134295) + EqualityComparer<LicenseProduct?>.Default.GetHashCode(this.Product);
            return hashCode;
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as LicenseActivation);
        }

        public bool Equals(LicenseActivation other)
        {
            return (object)this == other ||
                (object)other != null &&
                EqualityComparer<Type>.Default.Equals(EqualityContract, other.EqualityContract) &&
                EqualityComparer<string>.Default.Equals(this.Email, other.Email) &&
                EqualityComparer<DateTime>.Default.Equals(this.LastValidated, other.LastValidated) &&
                EqualityComparer<string>.Default.Equals(this.LicenseKey, other.LicenseKey) &&
                EqualityComparer<string>.Default.Equals(this.MachineFingerprint, other.MachineFingerprint) &&
                EqualityComparer<LicenseProduct?>.Default.Equals(this.Product, other.Product);
        }

        public LicenseActivation Clone()
        {
            // A shallow copy. The strings are shared, which causes no problem because every
            // property is get-only.
            return new LicenseActivation(this);
        }

        LicenseActivation(LicenseActivation original)
        {
            this.Email = original.Email;
            this.LastValidated = original.LastValidated;
            this.LicenseKey = original.LicenseKey;
            this.MachineFingerprint = original.MachineFingerprint;
            this.Product = original.Product;
        }

        /// <summary>
        /// Outputs in constructor order, which is not the order of lines in the file.
        /// </summary>
        public void Deconstruct(
            out LicenseProduct? Product,
            out string Email,
            out string LicenseKey,
            out string MachineFingerprint,
            out DateTime LastValidated)
        {
            Product = this.Product;
            Email = this.Email;
            LicenseKey = this.LicenseKey;
            MachineFingerprint = this.MachineFingerprint;
            LastValidated = this.LastValidated;
        }

        /// <summary>
        /// Computed once and shared by the load, save and delete methods.
        /// </summary>
        static readonly string FilePath = Path.Combine(
            Application.persistentDataPath,
            "Activation.license");

        // Indicates the product to which the license was issued.
        public enum LicenseProduct
        {
            /// <summary>
            /// These integers are what SaveActivation writes to disk. Renumbering them would change
            /// the product read back from files that already exist.
            /// </summary>
            Edition0 = 0,
            Edition1 = 1,
            Edition2 = 2,
            Edition3 = 3,
            Edition4 = 4,
        }
    }
}
