// Stand-in for the game's cloud server (Server.php) and its file host, on this machine only. Accounts
// and their saves, per game, save name and email, are kept in accounts.json in the folder, so a
// restart finds them; any GET gives back a file of the folder by the URL's path.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Web;

public class GameServer
{
	public class Account
	{
		public string Password { get; set; }
		public string Save { get; set; }
	}

	readonly string folder;
	readonly string file;
	readonly HttpListener listener = new HttpListener();
	Dictionary<string, Account> accounts = new Dictionary<string, Account>();

	public GameServer(string folder)
	{
		this.folder = Path.GetFullPath(folder);
		file = Path.Combine(this.folder, "accounts.json");
		Directory.CreateDirectory(this.folder);
		if (File.Exists(file)) accounts = JsonSerializer.Deserialize<Dictionary<string, Account>>(File.ReadAllText(file));
	}

	public string Start()
	{
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		string url = "http://127.0.0.1:" + port;
		listener.Prefixes.Add(url + "/");
		listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
		return url;
	}

	public void Stop()
	{
		if (listener.IsListening) listener.Close();
	}

	// A request still in hand when Stop closes the listener is dropped.
	void Serve()
	{
		while (listener.IsListening)
		{
			try { Handle(listener.GetContext()); }
			catch (Exception) { }
		}
	}

	void Handle(HttpListenerContext context)
	{
		HttpListenerRequest request = context.Request;
		string path = Uri.UnescapeDataString(request.Url.AbsolutePath);
		string local = Path.Combine(folder, path.TrimStart('/'));
		byte[] body = null;
		if (request.HttpMethod == "POST" && path.EndsWith("Server.php"))
		{
			using (var reader = new StreamReader(request.InputStream)) body = Encoding.UTF8.GetBytes(Answer(HttpUtility.ParseQueryString(reader.ReadToEnd())));
		}
		else if (request.HttpMethod == "GET" && File.Exists(local)) body = File.ReadAllBytes(local);
		else context.Response.StatusCode = 404;
		if (body != null) context.Response.OutputStream.Write(body, 0, body.Length);
		context.Response.Close();
	}

	// One cloud request: "<OK>" and its payload, or "<ERROR=key#detail>".
	string Answer(NameValueCollection f)
	{
		string action = f["action"], email = f["email"];
		if (action == "session") return "<OK>" + Guid.NewGuid().ToString("N");
		string key = f["game"] + "/" + f["savename"] + "/" + email;
		Account account;
		accounts.TryGetValue(key, out account);
		if (action == "register")
		{
			if (account != null) return "<ERROR=tCloudErrorEmailTaken#" + email + ">";
			accounts[key] = new Account { Password = f["password"], Save = f["save"] ?? string.Empty };
			Keep();
			return "<OK>" + accounts[key].Save;
		}
		if (account == null) return "<ERROR=tCloudErrorUnknownEmail#" + email + ">";
		if (action == "reset") return "<OK>";
		if (account.Password != f["password"]) return "<ERROR=tCloudErrorWrongPassword>";
		switch (action)
		{
			case "login":
			case "load": return "<OK>" + account.Save;
			case "store": account.Save = f["save"]; break;
			case "password": account.Password = f["newpassword"]; break;
			default: return "<ERROR=tCloudErrorUnknownRequest#" + action + ">";
		}
		Keep();
		return "<OK>";
	}

	void Keep()
	{
		File.WriteAllText(file, JsonSerializer.Serialize(accounts));
	}
}
