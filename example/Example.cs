/*
 * Shows a round trip: a fresh 256-bit key encrypts the text, and the same key and size decrypt it.
 */
#:project ../src/Security.csproj
using System;
using Security;

Encryption encryption = new Encryption();
string key = encryption.GenerateKey(256);
string plainStr = args.Length > 0 ? args[0] : "Hello, world!";
string encryptedText = encryption.Encrypt(plainStr, key, 256);
Console.WriteLine("Key:        " + key);
Console.WriteLine("Ciphertext: " + encryptedText);
Console.WriteLine("Decrypted:  " + encryption.Decrypt(encryptedText, key, 256));
