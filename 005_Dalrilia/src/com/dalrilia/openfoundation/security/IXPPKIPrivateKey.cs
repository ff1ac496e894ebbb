namespace com.dalrilia.openfoundation.security
{
/// <summary>
/// A private key used for PKI security, as handed out by an IXPPKIKeyPair.
/// </summary>
public interface IXPPKIPrivateKey
{
}
}
