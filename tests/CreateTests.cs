/*
 * Tests MkCard's card creation in temporary folders. Each test copies default_def.tag from beside
 * the test assembly and writes a dummy card.bin as the source, lets Prepare set up the target,
 * then calls Credentials, optionally Content, and Configuration in that order. The assertions fix
 * the exact def.tag text and the messages for refused credentials.
 */
using System;
using System.IO;
using Xunit;

namespace My3SCD.Tests
{
    public class CreateTests
    {
        private const string User = "demo@example.com";
        private const string Pass = "demo1234";

        private static MkCard Card(out string folder)
        {
            var source = Directory.CreateTempSubdirectory().FullName;
            File.Copy(Path.Combine(AppContext.BaseDirectory, "default_def.tag"), Path.Combine(source, "default_def.tag"));
            File.WriteAllText(Path.Combine(source, "card.bin"), "card");
            // GetFiles below throws if this folder is missing, so Prepare must create it and leave
            // it without files.
            folder = Path.Combine(Directory.CreateTempSubdirectory().FullName, "New MyAlarm Card");
            var mk = new MkCard(source);
            mk.Prepare(folder);
            Assert.Empty(Directory.GetFiles(folder));
            return mk;
        }

        [Fact]
        public void CreateCopiesCardFilesAndWritesDefTagWithApn()
        {
            var mk = Card(out var folder);
            // The code begins with the IMEI's last five digits, and its suffix is given in lower
            // case, so the test expects the check to ignore case.
            mk.Credentials(User, Pass, "356938035643809", "43809-a7k2q");
            mk.Content();
            mk.Configuration("internet.example");

            Assert.Equal("card", File.ReadAllText(Path.Combine(folder, "card.bin")));
            Assert.False(File.Exists(Path.Combine(folder, "default_def.tag")));
            // Lines end in CRLF, and with an APN name given the mode is 0x00.
            Assert.Equal("#cfg.app.name=\"myalarm-home\"\r\n#cfg.http.port=443\r\n#cfg.http.server=\"web1.example.com\"\r\n"
                + "#cfg.http.path=\"api/v1/program/myalarm-home/dev3809\"\r\n#cfg.mqtt.port=8883\r\n#cfg.mqtt.server=\"mqtt1.example.com\"\r\n"
                + "#cfg.mqtt.username=\"dev3809\"\r\n#cfg.mqtt.password=\"p3809x\"\r\n#cfg.gsm.apn.mode=0x00\r\n#cfg.gsm.apn.name=\"internet.example\"\r\n",
                File.ReadAllText(Path.Combine(folder, "def.tag")));
        }

        [Fact]
        public void ConfigurationWithoutApnDropsApnLine()
        {
            var mk = Card(out var folder);
            mk.Credentials(User, Pass, "490154203237518", "37518-Z9M4T");
            // Content is skipped here, yet def.tag is still expected, so Configuration alone
            // writes it; an empty APN gives mode 0x20 and no name line.
            mk.Configuration("");

            var tag = File.ReadAllText(Path.Combine(folder, "def.tag"));
            Assert.Contains("#cfg.gsm.apn.mode=0x20\r\n", tag);
            Assert.DoesNotContain("apn.name", tag);
            Assert.Contains("#cfg.mqtt.server=\"mqtt2.example.com\"", tag);
        }

        [Theory]
        [InlineData(Pass, "356938035643809", "43809-Z9M4T", "Invalid activation code!")]
        [InlineData("wrong", "356938035643809", "43809-A7K2Q", "Wrong username or password!")]
        [InlineData(Pass, "111111111111111", "11111-A7K2Q", "The account has no device with IMEI 111111111111111!")]
        public void CredentialsRefused(string password, string imei, string code, string message)
        {
            var mk = Card(out _);
            // Assert.Throws passes only for exactly System.Exception, not a subclass; each row
            // breaks one input: a code suffix for another device, a wrong password, an unknown
            // IMEI.
            Assert.Equal(message, Assert.Throws<Exception>(() => mk.Credentials(User, password, imei, code)).Message);
        }
    }
}
