/*
 * Turns a cloud device-setup response into flat connection settings for the SD card configuration
 * and checks the activation code the user typed against the device's identifiers.
 */
using it.seneca.cloud.Responses;
using System;

namespace My3SCD
{
    class DefFile
    {
        public string Name { get; private set; }
        public int HttpPort { get; private set; }
        public string HttpServer { get; private set; }
        public string HttpPath { get; private set; }
        public string Username { get; private set; }
        public string Password { get; private set; }
        public int MqttPort { get; private set; }
        public string MqttServer { get; private set; }
        public string Code { get; private set; }
        public string IMEI { get; private set; }

        public DefFile(ResponseDeviceSetup setup)
        {
            var web = setup.data.config.WEB();
            var mqtt = setup.data.config.MQTT();

            Name = setup.data.app_uuid;
            Code = setup.data.code;
            IMEI = setup.data.uuid;

            Username = mqtt.username;
            Password = mqtt.password;

            HttpPort = web.port;
            HttpServer = web.name;
            // Username is assigned above, so the path gets the MQTT username as its last segment
            // after the Name from app_uuid.
            HttpPath = $"api/v1/program/{Name}/{Username}";

            MqttPort = mqtt.port;
            MqttServer = mqtt.name;
        }

        public bool Verify(string code)
        {
            // The expected code is the last five characters of IMEI, a dash, then Code, compared
            // ignoring case. For example, IMEI "123456789012345" and Code "AB12" accept
            // "12345-ab12". An IMEI shorter than five characters makes Substring throw.
            if ($"{IMEI.Substring(IMEI.Length - 5)}-{Code}".ToLower() == code.ToLower()) return true;
            return false;
        }
    }
}
