using System;
using com.dalrilia.openfoundation.util;

namespace com.dalrilia.openfoundation.security
{
/// <summary>
/// The interface defines a set of methods to encrypt/decrypt/generate keys
/// for encryption. All these methods can throw
/// runtime exceptions -- declared but not required to be caught.
/// </summary>
public interface IXPCrypto
{
    String Decrypt(String toDecrypt, String password);

    String Encrypt(String toEncrypt, String password);

    String Decrypt(String toDecrypt, byte[] key);

    String Encrypt(String toEncrypt, byte[] key);

    byte[] GenerateKey();

    bool CanDecrypt(String toDecrypt);
}
}
