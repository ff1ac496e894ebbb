using System;
using com.dalrilia.openfoundation.util;

namespace com.dalrilia.openfoundation.security
{
/// <summary>
/// This interface declares encryption, decryption, signature, and signature verification functions used for PKI security.
/// </summary>
public interface IXPPKICrypto
{
    String Encrypt(String toEncrypt, IXPPKIPublicKey key);

    String Decrypt(String toDecrypt, IXPPKIPrivateKey key);

    String Sign(String toSign, IXPPKIPrivateKey key);

    String VerifySignature(String toVerify, IXPPKIPublicKey key);

    IXPPKIKeyPair GenerateKeys(int strength, XPSecureRandom rand);
}
}
