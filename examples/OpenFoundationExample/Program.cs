using System;
using System.IO;
using com.dalrilia.openfoundation.security;
using com.dalrilia.openfoundation.util;

// openfoundation: encrypts and decrypts a string with a password (AES-128, key from PBKDF2),
// then writes a property bag to a file and reads it back.
class Program
{
	static void Main(string[] args)
	{
		string password = args.Length > 0 ? args[0] : "secret";
		string cipher = XPCrypto.GetInstance(XPCryptoType.AES_128).Encrypt("Hello, openfoundation", password);
		Console.WriteLine("encrypted: " + cipher);
		Console.WriteLine("decrypted: " + XPCrypto.Decrypt(cipher, password));

		XPPropertyBag bag = new XPPropertyBag();
		bag.Write("name", "example");
		bag.Write("count", 3);
		bag.Write("created", new XPDateTime());
		string file = Path.Combine(Path.GetTempPath(), "OpenFoundationExample.xml");
		bag.SaveToFile(file);
		Console.WriteLine("saved " + file + ": " + File.ReadAllText(file));

		XPPropertyBag loaded = new XPPropertyBag();
		loaded.LoadFromFile(file);
		Console.WriteLine("read back: name={0} count={1} created={2}", loaded.ReadAsString("name"), loaded.ReadAsInt("count"), loaded.ReadAsXPDateTime("created"));
	}
}
