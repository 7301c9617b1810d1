/*
 * Carries the signature read from a save, the signature recomputed for it, and the JSON of its
 * signed data, so a caller can report why the signature check failed.
 */
using System;

namespace TelraTia.SaveManagerModule
{
    public class InvalidSignatureException : Exception
    {
        public InvalidSignatureException(byte[] signature, byte[] expected, string signedData)
        {
            this.ExpectedSignature = expected;
            this.Signature = signature;
            this.SignedData = signedData;
        }
        
        public byte[] ExpectedSignature { get; private set; }
        public byte[] Signature { get; private set; }
        public string SignedData { get; private set; }
    }
}
