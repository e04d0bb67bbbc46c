// Stand-in for the maker's cloud client and service (it.seneca.cloud): accounts and their devices
// come from cloud.json beside this assembly; no network call is made.
using System.Collections.Generic;
using System.IO;
using it.seneca.cloud.Responses;
using Newtonsoft.Json;

namespace it.seneca.cloud
{
    public class Cloud
    {
        private List<Account> accounts;
        private Account account;

        public Cloud(string server)
        {
            var file = Path.Combine(Path.GetDirectoryName(typeof(Cloud).Assembly.Location), "cloud.json");
            accounts = JsonConvert.DeserializeObject<List<Account>>(File.ReadAllText(file));
        }

        public Cloud Setup(string username, string password, string server)
        {
            account = accounts.Find(a => a.username == username && a.password == password);
            return this;
        }

        public ResponseDeviceSetup DeviceSetup(string imei)
        {
            if (account == null) return new ResponseDeviceSetup { errors = "Wrong username or password!" };
            var device = account.devices.Find(d => d.uuid == imei);
            if (device == null) return new ResponseDeviceSetup { errors = $"The account has no device with IMEI {imei}!" };
            return new ResponseDeviceSetup { success = true, data = device };
        }

        private class Account
        {
            public string username { get; set; }
            public string password { get; set; }
            public List<Device> devices { get; set; }
        }
    }
}

namespace it.seneca.cloud.Responses
{
    public class ResponseDeviceSetup
    {
        public bool success;
        public string errors;
        public Device data;
    }

    public class Device
    {
        public string uuid;
        public string code;
        public string app_uuid;
        public Config config;
    }

    public class Config
    {
        public Endpoint web;
        public Endpoint mqtt;

        public Endpoint WEB() => web;
        public Endpoint MQTT() => mqtt;
    }

    public class Endpoint
    {
        public string name;
        public int port;
        public string username;
        public string password;
    }
}
