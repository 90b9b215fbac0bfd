using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;

/// <summary>
/// The account's nick and password, and the socket to the game server: one JSON message per line
/// each way. Replies are read on a background thread and wait in a queue for CrossCtl to hand them
/// on in the main thread. The server address is the GAME_SERVER setting (host:port), loopback by
/// default.
/// </summary>
public class SockCtl : Singleton<SockCtl> {

	public string nick = "";
	private string passwd = "";

	private TcpClient client;
	private volatile bool closed;
	private StreamWriter writer;
	private Queue<string> received = new Queue<string>();

	public void SetPasswd(string _passwd){
		passwd = _passwd;
	}

	bool Connect(){
		if( client != null && !closed ){
			return true;
		}
		string address = Environment.GetEnvironmentVariable("GAME_SERVER") ?? "127.0.0.1:7100";
		string[] parts = address.Split(':');
		try{
			client = new TcpClient();
			client.Connect(parts[0], int.Parse(parts[1]));
		}catch( Exception ){
			client = null;
			return false;
		}
		closed = false;
		writer = new StreamWriter(client.GetStream(), new UTF8Encoding(false));
		writer.AutoFlush = true;
		Thread reader = new Thread(ReadLoop);
		reader.IsBackground = true;
		reader.Start(client);
		return true;
	}

	void ReadLoop(object socket){
		try{
			NetworkStream stream = ((TcpClient)socket).GetStream();
			Decoder decoder = Encoding.UTF8.GetDecoder();
			byte[] bytes = new byte[65536];
			char[] chars = new char[65536];
			string rest = "";
			int count;
			while( (count = stream.Read(bytes, 0, bytes.Length)) > 0 ){
				string[] lines = (rest + new string(chars, 0, decoder.GetChars(bytes, 0, count, chars, 0))).Split('\n');
				rest = lines[lines.Length - 1];
				lock( received ){
					// A socket closed by Disconnect hands nothing on: a Send on the next one
					// waits for its own reply.
					if( socket != client ){
						return;
					}
					for( int i = 0; i < lines.Length - 1; i++ ){
						received.Enqueue(lines[i]);
					}
					// A reply of several lines comes in one piece: Send wakes when all of it is in.
					if( rest == "" && !stream.DataAvailable ){
						Monitor.PulseAll(received);
					}
				}
			}
		}catch( Exception ){}
		lock( received ){
			if( socket == client ){
				closed = true;
				Monitor.PulseAll(received);
			}
		}
	}

	/// <summary>
	/// Sends one message and waits a moment for its reply (all the lines that come together), so
	/// the reply is handed on in the next frame. False when the server can't be reached.
	/// </summary>
	public bool Send(string msg){
		if( !Connect() ){
			return false;
		}
		lock( received ){
			try{
				writer.WriteLine(msg);
			}catch( Exception ){
				Disconnect();
				return false;
			}
			Monitor.Wait(received, 3000);
		}
		return true;
	}

	public string Receive(){
		lock( received ){
			return received.Count > 0 ? received.Dequeue() : null;
		}
	}

	public void Disconnect(){
		if( client != null ){
			client.Close();
			client = null;
		}
		lock( received ){
			received.Clear();
		}
	}

	/// <summary>
	/// Keeps the login so the Init scene logs in again by itself after a restart.
	/// </summary>
	public void AppRestartData(){
		PlayerPrefs.SetString("nick", nick);
		PlayerPrefs.SetString("passwd", passwd);
	}

	/// <summary>
	/// Forgets the login (logout, account removal): the next start asks for it.
	/// </summary>
	public void UserDataDelete(){
		nick = "";
		passwd = "";
		PlayerPrefs.SetString("nick", "");
		PlayerPrefs.SetString("passwd", "");
	}
}
