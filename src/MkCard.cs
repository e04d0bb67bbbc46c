/*
 * Builds the card contents in a target folder from a template folder. The order of calls is
 * Prepare, Credentials, Content, then Configuration. Configuration needs the device from
 * Credentials and the path from Prepare.
 */
using System;
using System.IO;

namespace My3SCD
{
    class MkCard
    {
        private Setup setup;
        private string source;
        private DefFile device;
        private string path;

        public MkCard(string source)
        {
            setup = new Setup();
            this.source = source;
        }

        public void Credentials(string username, string password, string imei, string code)
        {
            device = setup.Credentials(username, password, imei);
            // The cloud lookup comes first, because the activation code is checked against the
            // returned device data.
            if (!device.Verify(code)) throw new Exception("Invalid activation code!");
        }

        public void Prepare(string path)
        {
            if (!Directory.Exists(path)) Directory.CreateDirectory(path);
            this.path = path;
        }

        public void Content()
        {
            foreach (string file in Directory.GetFiles(source))
            {
                FileInfo info = new FileInfo(file);
                // The template file is skipped here because Configuration writes a filled-in
                // def.tag instead. File.Copy does not overwrite, so an existing file with the same
                // name throws.
                if(info.Name != "default_def.tag")
                    File.Copy(file, Path.Combine(path, info.Name));
            }
        }

        public void Configuration(string apn)
        {
            string content = File.ReadAllText(Path.Combine(source, "default_def.tag"));
            content = content.Replace("{APP}", device.Name);
            content = content.Replace("{HTTP-PORT}", device.HttpPort.ToString());
            content = content.Replace("{HTTP-SERVER}", device.HttpServer);
            content = content.Replace("{HTTP-PATH}", device.HttpPath);
            content = content.Replace("{MQTT-PORT}", device.MqttPort.ToString());
            content = content.Replace("{MQTT-SERVER}", device.MqttServer);
            content = content.Replace("{MQTT-USERNAME}", device.Username);
            content = content.Replace("{MQTT-PASSWORD}", device.Password);
            // An empty or null apn picks the first value, and any other apn picks the second.
            content = content.Replace("{APN-MODE}", string.IsNullOrEmpty(apn) ? "0x20" : "0x00");
            if (string.IsNullOrEmpty(apn))
            {
                // The exact line, with its CRLF, is removed only when it matches character for
                // character.
                content = content.Replace("#cfg.gsm.apn.name=\"{APN}\"\r\n", "");
            }
            // The fallback applies only to a null apn. An empty string replaces any remaining
            // placeholder with nothing.
            content = content.Replace("{APN}", apn ?? "mobile.vodafone.it");

            File.WriteAllText(Path.Combine(path, "def.tag"), content);
        }
    }
}
