/*
 * Demo entry point that needs a text and a key as arguments and returns 1 when either is missing.
 * It prints the configured SMTP port, runs the text through CryptingUtility.Encrypt and back with
 * the key, and greets the text through a container-resolved IGreeter.
 */
using System;
using Adviser.NetStd.Library.Core.Attributes;
using Adviser.NetStd.Library.Factory;
using Adviser.NetStd.Library.Ioc;
using Adviser.NetStd.Library.Utilities;

if (args.Length < 2)
{
    Console.WriteLine("Usage: dotnet run --project example -- \"<text>\" \"<key>\"");
    return 1;
}

var configuration = AdviserConfigurationFactory.GetAdviserConfig();
Console.WriteLine($"SMTP port from the configuration: {configuration.SmtpPort}");

var encrypted = CryptingUtility.Encrypt(args[0], args[1]);
Console.WriteLine($"Encrypted: {encrypted}");
Console.WriteLine($"Decrypted: {CryptingUtility.Decrypt(encrypted, args[1])}");

// Registration must come before Resolve; Greeter's Greeting property is filled from the container
// because IGreeting carries InitDependency.
ContainerFactory.RegisterAllTypes();
Console.WriteLine(ContainerFactory.Resolve<IGreeter>().Greet(args[0]));
return 0;

[InitDependency]
public interface IGreeting
{
    string Text();
}

public class Greeting : IGreeting
{
    public string Text() => "Hello";
}

[InitDependency]
public interface IGreeter
{
    string Greet(string name);
}

public class Greeter : IGreeter
{
    [Dependency]
    public IGreeting Greeting { get; set; }

    public string Greet(string name) => $"{Greeting.Text()}, {name}";
}
