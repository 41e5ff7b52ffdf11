/*
 * Holds the socket, receive thread, queues and sequence counters that NetworkManager drives, plus
 * the calls that open and tear down a TCP connection. Connect blocks the caller until the socket
 * connects or throws, and starts the prepared receive thread only on success. SocketClose resets
 * counters and queues so the next session numbers packets from 1.
 */
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

//-----------------------------------------------------------
// 네트워크
//-----------------------------------------------------------
public class NetworkSocket : MonoBehaviour
{
	public enum Server
	{
		Login,
		Game,
		Chat,
		Pay
	};
	
	/// <summary>
	/// Seconds without any received bytes before FixedUpdate resends the last packet.
	/// </summary>
	protected const float NETWORK_CHECK_TIME = 5;
	
	public bool mbConnect = false;
	public bool mbGameServerConnect = false;
	
	public string mUserId;
	public uint miUserIndex;
	
	protected Socket mSocket = null;
	public IPAddress mServerIP;
	public int miServerPort;
	public IPEndPoint mIPEP;
	
	protected Thread mThread;
	protected byte[] mBaReceiveByte = null;
	protected IPacketStream mPacketStream = null;
	
	protected Queue mPacketSendQueue = null;
	protected Queue mPacketReceiveQueue = null;
	
	/// <summary>
	/// Send and receive counters number queue entries, and the update counter selects which entry
	/// goes next.
	/// </summary>
	protected ulong mlPacketSendCount = 0;
	protected ulong mlPacketReceiveCount = 0;
	protected ulong mlPacketUpdateCount = 0;
	
	protected bool mbErrorMessage = false;
	
	protected bool mbSendCheck = false;
	protected float mfSendTime = 0f;

	// 읽기 전용 프로퍼티
	public IPacketStream get_stream
	{
		get
		{
			return mPacketStream;
		}
	}
	
	public void SocketClose()
	{
		mbSendCheck = false;
		mPacketSendQueue.Clear();
		mPacketReceiveQueue.Clear();
		
		mlPacketSendCount = 0;
		mlPacketReceiveCount = 0;
		mlPacketUpdateCount = 0;
		
		if(mThread != null)
		{
			mThread.Abort();
			mThread = null;
		}
		
		if( mSocket != null )
		{
			if(mSocket.Connected)
			{
				mSocket.Shutdown(SocketShutdown.Both);
			}
			mSocket.Close();
			mbConnect = false;
			mSocket = null;
		}
	}
	//-----------------------------------------------------------
	// 서버에 접속한다..
	//-----------------------------------------------------------
	protected void Connect(Server server)
	{
		UnityEngine.Debug.Log(server.ToString() + " 서버 접속 중입니다...");
		
		mSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

		mSocket.NoDelay = true;

		mSocket.ReceiveBufferSize = 8192;
		mSocket.SendBufferSize = 2048;

		// Timeouts are in milliseconds, so 300000 gives five minutes for each blocking send and
		// receive.
		mSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.SendTimeout, 300000);
		mSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, 300000);
				
		// The loop breaks when the socket connects and on any SocketException.
		while (true)
		{
			UnityEngine.Debug.Log(mIPEP.Address.ToString() + " : " + mIPEP.Port);
			try
			{
				mSocket.Connect(mIPEP);

				if (mSocket.Connected)
				{
					mbConnect = true;
					UnityEngine.Debug.Log(server.ToString() + " 서버 접속 완료 ===> \t Receive Background 작동");
					
					// mThread must be a new, unstarted thread, which each Connet and Reconnect
					// method creates before calling here.
					mThread.Start();
					break;
				}
			}
			catch (SocketException sex)
			{
				mbConnect = false;
				
				UnityEngine.Debug.Log(server.ToString() + " 서버 접속 실패 ===> \t 접속 대기중입니다." + sex.SocketErrorCode);
				
				UnityEngine.Debug.Log("[" + mServerIP + ", " + miServerPort + "]");
				break;
			}
		}
	}
}
