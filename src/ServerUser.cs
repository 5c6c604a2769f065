/*
 * Groups a username, a password and a version, and the constructor sets all three.
 */
using UnityEngine;

public class ServerUser
{
	public ServerUser(string username, string password, string version)
	{
		this.Username = username;
		this.Password = password;
		this.Version = version;
	}

	public string Username { get; set; }
	public string Password { get; set; }
	public string Version { get; set; }
}
