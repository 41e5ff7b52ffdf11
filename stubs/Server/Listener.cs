// Stand-in for the game's login/game/pay servers: one port on 127.0.0.1, one thread per connection, one reply per request.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

public class Listener
{
	string mName;
	int miPort;
	bool mbPay;
	Dispatcher mDispatcher;
	TcpListener mTcpListener;

	public Listener(string sName, int iPort, bool bPay, Dispatcher oDispatcher)
	{
		mName = sName;
		miPort = iPort;
		mbPay = bPay;
		mDispatcher = oDispatcher;
	}

	public void Start()
	{
		mTcpListener = new TcpListener(IPAddress.Loopback, miPort);
		mTcpListener.Start();
		Thread oThread = new Thread(AcceptLoop);
		oThread.IsBackground = true;
		oThread.Start();
	}

	void AcceptLoop()
	{
		while(true)
		{
			TcpClient oClient = mTcpListener.AcceptTcpClient();
			Thread oThread = new Thread(() => Serve(oClient));
			oThread.IsBackground = true;
			oThread.Start();
		}
	}

	/// <summary>Nothing is sent on connect; each request gets exactly one reply, written in one piece.</summary>
	void Serve(TcpClient oClient)
	{
		RC4 oRC4 = new RC4();
		oClient.NoDelay = true;
		try
		{
			using(oClient)
			{
				NetworkStream oStream = oClient.GetStream();
				while(true)
				{
					Request oRequest = Wire.ReadRequest(oStream, oRC4, mbPay);
					if(oRequest == null)
					{
						break;
					}
					oRequest.mPortName = mName;
					Reply oReply = mDispatcher.Handle(oRequest);
					byte[] BaFrame = Wire.MakeReplyFrame(oRC4, oReply.msType, oReply.mBody.ToArray());
					oStream.Write(BaFrame, 0, BaFrame.Length);
				}
			}
		}
		catch(Exception e) when (e is IOException || e is SocketException || e is InvalidDataException)
		{
			Console.WriteLine(mName + ": connection dropped: " + e.Message);
		}
	}
}
