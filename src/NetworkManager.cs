/*
 * Runs the client side of a length-prefixed TCP protocol as a persistent Unity singleton. Public
 * Send methods build header-plus-payload buffers, and AddPacketSendQueue re-frames and encodes
 * them into numbered send entries. A background OnReceive thread splits incoming bytes into
 * decoded, numbered ReceivePacket entries. FixedUpdate drains both queues on the main thread
 * through UpdatePacket, which lets send number n out only after reply n-1 has been dispatched, so
 * requests and replies strictly alternate. Queues, counters, socket and the mbSendCheck/mfSendTime
 * timer live in NetworkSocket and are shared by both threads.
 */
using System;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;
using UnityEngine;

//-----------------------------------------------------------
// 네트워크
//-----------------------------------------------------------
public class NetworkManager : NetworkSocket
{
	/// <summary>
	/// Sent as the p query value of the notice page URL built in NoticePopupUI.
	/// </summary>
	public	string		mPlatform				= "0404";
	
	public	string		mPlatformUserId;
	public	LinkPlatformUserIdType meLinkPlatformUserIdType;
	
	public	float		mfReceiveMailTime = -1f;
	public	string		mServerVersion;

	private static GameObject sGameObject;

	public	delegate	void	MultiDelegateRecviePacket		(ReceivePacket oReceivePacket);

				/// <summary>
				/// Last dequeued send packet, kept so FixedUpdate can resend it when no bytes
				/// arrive within NETWORK_CHECK_TIME.
				/// </summary>
				SendPacket		mBackupSendPacket;
				ReceivePacket	mBackupReceivePacket;
				/// <summary>
				/// UpdatePacket invokes this multicast list directly for each dispatched packet, so
				/// at least one handler must be registered before replies are dispatched.
				/// </summary>
				MultiDelegateRecviePacket mMultiDelegateRecviePacket;
	
	public		byte		mBServerNo = 0;
	
	/// <summary>
	/// Target of ReconnectGameServer and of the reconnects in UpdatePacket and FixedUpdate;
	/// ConnetGameServer does not fill it, so it must be set separately.
	/// </summary>
	public		string		mGameServerIP = null;
	public		int			miGameServerPort = 0;
	public		string		mPayServerIP = null;
	public		int			miPayServerPort = 0;
	
	public 	bool mbMoveSend = true;
	
	/// <summary>
	/// Shared by the main thread and the receive thread, and every EnCode call locks it.
	/// </summary>
	private RC4 mRC4 = new RC4();
	private static NetworkManager	sInstance = null;
	/// <summary>
	/// Prefers an instance already in the scene and creates a new GameObject only if none exists; a
	/// created component's Awake runs inside AddComponent, so the queues exist before Init.
	/// </summary>
	public static NetworkManager Instance
	{
		get
		{
			if (!sInstance)
			{
				sInstance = FindObjectOfType(typeof(NetworkManager)) as NetworkManager;

				if (sInstance)
				{
					sInstance.Init();
				}
			}

			if (!sInstance)
			{
				sGameObject = new GameObject( "NetworkManager Instance" );

				sInstance = sGameObject.AddComponent<NetworkManager>();
				sInstance.Init();
			}

			return sInstance;
		}
	}
	
	//-----------------------------------------------------------
	// 초기화
	//-----------------------------------------------------------
	void Awake()
	{
		mfReceiveMailTime = -1f;
		mPacketSendQueue = new Queue();
		mPacketReceiveQueue = new Queue();
		// Keeps the socket, thread and queues alive across scene loads.
		DontDestroyOnLoad(this);
	}
	//-----------------------------------------------------------
	// 유니티가 종료될 때 호출 되는 함수 (에디터, 폰에서 Destroy될 때)
	//-----------------------------------------------------------
	void OnApplicationQuit()
	{
		SocketClose();
		// Clearing the statics makes the next Instance access search or create again.
		sInstance = null;
		sGameObject = null;
	}
	
	//-----------------------------------------------------------
	// Init
	//-----------------------------------------------------------
	private void Init()
	{
	}
	
	public void InitReceiveMessage()
	{
		// The component check keeps repeated calls from subscribing NetworkInGame.OnReceive a
		// second time.
		if (gameObject.GetComponent<NetworkInGame>() == null)
		{
			NetworkInGame scNetworkInGame = gameObject.AddComponent<NetworkInGame>();
			SetReceiveMessage(scNetworkInGame.OnReceive);
		}
	}

	public void SetReceiveMessage(MultiDelegateRecviePacket message)
	{
		// Adding the same handler twice makes it run twice per packet; RemoveReceiveMessage drops
		// one subscription.
		mMultiDelegateRecviePacket += message;
	}
	public void RemoveReceiveMessage(MultiDelegateRecviePacket message)
	{
		mMultiDelegateRecviePacket -= message;
	}
	
	//-----------------------------------------------------------
	// 서버 접속
	//-----------------------------------------------------------
	public void ConnetLoginServer()
	{
		// Only this method allocates mBaReceiveByte, which the receive thread uses, so game and
		// pay connects rely on a prior login connect.
		mPacketStream = new IPacketStream(4096);
		mBaReceiveByte = new byte[8192];
		
		// LOGIN_SERVER is read as host:port split on ':'; the host goes to IPAddress.Parse, so it
		// must be a literal address rather than a name, and a value without a port throws on
		// aLoginServer[1].
		string[] aLoginServer = (Environment.GetEnvironmentVariable("LOGIN_SERVER") ?? "203.0.113.10:8000").Split(':');
		mServerIP = IPAddress.Parse(aLoginServer[0]);
		miServerPort = int.Parse(aLoginServer[1]);
		mIPEP = new IPEndPoint( mServerIP, miServerPort );

		// A new unstarted thread is needed per connection because a Thread can be started only
		// once; Connect starts it after the socket connects.
		mThread = new Thread(new ThreadStart(OnReceive));
		Connect(Server.Login);
	}
	public void ConnetGameServer(string IP, int iPort)
	{
		// Strips every character that is not a digit or a dot; if anything was stripped, such as a
		// ':80' suffix or a space, the call returns without connecting or reporting.
		string sIPPattern = @"[^0-9.]";
		string sAfter = Regex.Replace(IP, sIPPattern, string.Empty, RegexOptions.Singleline);
		
		if(sAfter != IP)
		{
			return;
		}
		
		// ReconnectGameServer uses mGameServerIP and miGameServerPort, not these arguments.
		mServerIP = IPAddress.Parse(IP);
		miServerPort = iPort;
		mIPEP = new IPEndPoint( mServerIP, miServerPort );

		mThread = new Thread(new ThreadStart(OnReceive));
		Connect(Server.Game);
	}

	public void ConnetPayServer(string IP, int iPort)
	{
		// Same digit-and-dot check as ConnetGameServer.
		string sIPPattern = @"[^0-9.]";
		string sAfter = Regex.Replace(IP, sIPPattern, string.Empty, RegexOptions.Singleline);
		
		if(sAfter != IP)
		{
			return;
		}
		
		mServerIP = IPAddress.Parse(IP);
		miServerPort = iPort;
		mIPEP = new IPEndPoint( mServerIP, miServerPort );

		mThread = new Thread(new ThreadStart(OnReceive));
		Connect(Server.Pay);
	}
	
	//-----------------------------------------------------------
	// 서버와 접속이 끊어지고 게임서버 재접속 시도
	//-----------------------------------------------------------
	public void ReconnectGameServer()
	{
		UnityEngine.Debug.Log("ReconnectGameServer");
		// mGameServerIP must hold a literal address, since IPAddress.Parse throws on null or on a
		// host name.
		mServerIP = IPAddress.Parse(mGameServerIP);
		miServerPort = miGameServerPort;
		mIPEP = new IPEndPoint( mServerIP, miServerPort );
		
		mThread = new Thread(new ThreadStart(OnReceive));
		Connect(Server.Game);
	}
	
	//-----------------------------------------------------------
	// 서버와 접속이 끊어지고 결제서버 재접속 시도
	//-----------------------------------------------------------
	public void ReconnectPayServer()
	{
		UnityEngine.Debug.Log("ReconnectPayServer");
		// Same steps as ReconnectGameServer, using the pay server fields.
		mServerIP = IPAddress.Parse(mPayServerIP);
		miServerPort = miPayServerPort;
		mIPEP = new IPEndPoint( mServerIP, miServerPort );
		
		mThread = new Thread(new ThreadStart(OnReceive));
		Connect(Server.Pay);
	}
	
	//-----------------------------------------------------------
	// Send 전용 Queue
	//-----------------------------------------------------------
	private void AddPacketSendQueue(ushort iPacketType, byte[] BaSendData)
	{
		// Drops the first four bytes of the buffer, encodes the rest in place with a fresh stream
		// key, and frames it as a 4-byte length, the swapped key and the encoded bytes. The length
		// counts key plus data, matching OnReceive's ReadInt32() - 4. Example: a 33-byte buffer
		// leaves 29 data bytes; with a 4-byte key the length field is 33 and the frame is 37
		// bytes.
		sbyte[] scStreamKey = RC4.GetKey();
		sbyte[] scSwapKey = RC4.SwapKey(scStreamKey);
		
		//Packet Data
		byte[] BaData = new byte[BaSendData.Length-4];
		// BaData.Length equals the header's miSize, since each Send method sets miSize to the
		// buffer length minus four.
		Buffer.BlockCopy(BaSendData, 4, BaData, 0, BaSendData.Length-4);
		
		lock(mRC4)
		{
			mRC4.EnCode(ref BaData, BaData.Length, scStreamKey);
		}
		
		//Final Packet
		byte[] BaFinal = new byte[4 + scSwapKey.Length + BaData.Length];
		
		byte[] BaPacketSize = new byte[4];
		int iSize = BaData.Length + scSwapKey.Length;
		
		// BitConverter writes the prefix in the machine's byte order.
		BitConverter.GetBytes(iSize).CopyTo(BaPacketSize, 0);
		Buffer.BlockCopy(BaPacketSize, 0, BaFinal, 0, 4);
		Buffer.BlockCopy(scSwapKey, 0, BaFinal, 4, scSwapKey.Length);
		Buffer.BlockCopy(BaData, 0, BaFinal, 4 + scSwapKey.Length, BaData.Length);
		
		//----------------------------------------------------
		mlPacketSendCount++;
		SendPacket oSendPacket = new SendPacket();
		// Numbering restarts at 1 after SocketClose resets the counter; UpdatePacket sends this
		// entry only once mlPacketUpdateCount equals its number.
		oSendPacket.mlPacketNumber = mlPacketSendCount;
		oSendPacket.miPacketType = (short)iPacketType;
		oSendPacket.mBaPacketData = BaFinal;
		
		// The first send of a session starts the update counter at 1 so entry 1 can go out.
		if(mlPacketSendCount == 1)
		{
			mlPacketUpdateCount = 1;
		}
		
		mPacketSendQueue.Enqueue(oSendPacket);
		
	}
	/// <summary>
	/// The short overloads reinterpret the type as ushort, so -1 becomes 65535.
	/// </summary>
	public void SendStreamPacket( short iPacketType, IPacketStream PacketStream ) { SendStreamPacket((ushort)iPacketType, PacketStream); }
	public void SendClassPacket( short iPacketType, object Obj ) { SendClassPacket((ushort)iPacketType, Obj); }
	public void SendStreamPayPacket( short iPacketType, IPacketStream PacketStream ) { SendStreamPayPacket((ushort)iPacketType, PacketStream); }
	public void SendClassPayPacket( short iPacketType, object Obj ) { SendClassPayPacket((ushort)iPacketType, Obj); }
	//-----------------------------------------------------------
	// 서버로 Packet 보내기
	//-----------------------------------------------------------
	public void SendStreamPacket( ushort iPacketType, IPacketStream PacketStream )
	{
		PacketHeader header = new PacketHeader();
		int HeaderLength = Marshal.SizeOf(header);
		// miSize counts everything after the first four bytes, trailing byte included: a 12-byte
		// header with miPointer 20 gives a 33-byte buffer and miSize 29.
		header.miSize = (uint)(HeaderLength + PacketStream.miPointer + 1 - sizeof(uint));
		header.miUserIndex = miUserIndex;
		header.miPacket = iPacketType;

		byte[] Data = new byte[HeaderLength + PacketStream.miPointer + 1];
		Buffer.BlockCopy(Packet.StructureToByte(header), 0, Data, 0, HeaderLength);
		
		Buffer.BlockCopy(PacketStream.mBaBuf, 0, Data, HeaderLength, PacketStream.miPointer);
		// A fixed trailing byte of value 69 follows the payload and is counted in miSize.
		Data[HeaderLength + PacketStream.miPointer] = 69;

		AddPacketSendQueue(iPacketType, Data);
	}
	
	//-----------------------------------------------------------
	// 서버로 Packet 보내기
	//-----------------------------------------------------------
	public void SendClassPacket( ushort iPacketType, object Obj )
	{
		PacketHeader header = new PacketHeader();
		int HeaderLength = Marshal.SizeOf(header);
		// Marshal.SizeOf needs an object whose layout the marshaller can size, and throws
		// ArgumentException otherwise.
		int DataLength = Marshal.SizeOf(Obj);
		header.miSize = (uint)(HeaderLength + DataLength + 1 - sizeof(uint));
		header.miUserIndex = miUserIndex;
		header.miPacket = iPacketType;

		byte[] Data = new byte[HeaderLength + DataLength + 1];
		Buffer.BlockCopy(Packet.StructureToByte(header), 0, Data, 0, HeaderLength);
		
		Buffer.BlockCopy(Packet.StructureToByte(Obj), 0, Data, HeaderLength, DataLength);
		Data[HeaderLength + DataLength] = 69;

		AddPacketSendQueue(iPacketType, Data);
	}
	
//-----------------------------------------------------------
	// 서버로 Packet 보내기
	//-----------------------------------------------------------
	public void SendStreamPayPacket( ushort iPacketType, IPacketStream PacketStream )
	{
		// PayPacketHeader carries no user index; otherwise framing matches SendStreamPacket.
		PayPacketHeader header = new PayPacketHeader();
		int HeaderLength = Marshal.SizeOf(header);
		header.miSize = (uint)(HeaderLength + PacketStream.miPointer + 1 - sizeof(uint));
		header.miPacket = iPacketType;

		byte[] Data = new byte[HeaderLength + PacketStream.miPointer + 1];
		Buffer.BlockCopy(Packet.StructureToByte(header), 0, Data, 0, HeaderLength);
		
		Buffer.BlockCopy(PacketStream.mBaBuf, 0, Data, HeaderLength, PacketStream.miPointer);
		Data[HeaderLength + PacketStream.miPointer] = 69;

		AddPacketSendQueue(iPacketType, Data);
	}
	
	//-----------------------------------------------------------
	// 서버로 Packet 보내기
	//-----------------------------------------------------------
	public void SendClassPayPacket( ushort iPacketType, object Obj )
	{
		PayPacketHeader header = new PayPacketHeader();
		int HeaderLength = Marshal.SizeOf(header);
		int DataLength = Marshal.SizeOf(Obj);
		header.miSize = (uint)(HeaderLength + DataLength + 1 - sizeof(uint));
		header.miPacket = iPacketType;

		byte[] Data = new byte[HeaderLength + DataLength + 1];
		Buffer.BlockCopy(Packet.StructureToByte(header), 0, Data, 0, HeaderLength);
		
		Buffer.BlockCopy(Packet.StructureToByte(Obj), 0, Data, HeaderLength, DataLength);
		Data[HeaderLength + DataLength] = 69;

		AddPacketSendQueue(iPacketType, Data);
	}

	//-----------------------------------------------------------
	// Send 전용 Queue 삭제
	//-----------------------------------------------------------
	public void ClearAllSendQueue()
	{
		// Counters are left unchanged, so packets queued afterwards continue numbering from the
		// cleared ones.
		mPacketSendQueue.Clear();
	}
	
	//-----------------------------------------------------------
	// 수신되는 Packet 처리
	//-----------------------------------------------------------
	private void UpdatePacket()
	{
		// One step per call: send the head of the send queue if its number is due and return,
		// otherwise dispatch the head of the receive queue if its number is due.
		if(mPacketSendQueue.Count > 0)
		{
			// A dropped connection is reopened before sending; InAppData.mbIsUsingInApp selects
			// the pay or the game server.
			if(!mSocket.Connected || !mbConnect)
			{
				if(InAppData.mbIsUsingInApp)
				{
					ReconnectPayServer();
				}
				else
				{
					ReconnectGameServer();
				}
			}
			
			SendPacket oSendPacket = (SendPacket)mPacketSendQueue.Peek();
			// Example: after #1 is sent the counter stays 1, so #2 waits until the first received
			// packet, numbered 1, is dispatched and the counter becomes 2.
			if(oSendPacket.mlPacketNumber == mlPacketUpdateCount)
			{
				UnityEngine.Debug.Log("SendPacket : " + oSendPacket.miPacketType + "," + mlPacketUpdateCount);
				
				// Starts the reply timer checked in FixedUpdate; the receive thread clears it as
				// soon as any bytes arrive.
				mbSendCheck = true;
				
				mBackupSendPacket = (SendPacket)mPacketSendQueue.Dequeue();
				int iSendComplete = mSocket.Send(mBackupSendPacket.mBaPacketData, mBackupSendPacket.mBaPacketData.Length, 0);
				// Socket.Send may accept fewer bytes than given, so the loop sends the remainder
				// until one call takes all that is left.
				if(iSendComplete != mBackupSendPacket.mBaPacketData.Length)
				{
				  	int iCount = iSendComplete;
				  	byte[] newByte = new byte[mBackupSendPacket.mBaPacketData.Length - iCount];
				  	while(true)
				  	{
						int ilength = mBackupSendPacket.mBaPacketData.Length - iCount;
						Buffer.BlockCopy(mBackupSendPacket.mBaPacketData, iCount, newByte, 0, ilength);
						iSendComplete = mSocket.Send(newByte, ilength, 0);
						if(iSendComplete == ilength)
						{
							break;
						}
						
						iCount += iSendComplete;
				  	}
				}
			
				// Returning here keeps a send and a dispatch out of the same call.
				return;
			}
		}
		
		// Locked because the receive thread enqueues at the same time.
		lock(mPacketReceiveQueue)
		{
		if(mPacketReceiveQueue.Count > 0)
		{
			ReceivePacket oReceivePacket = (ReceivePacket)mPacketReceiveQueue.Peek();
			if(oReceivePacket.mlPacketNumber == mlPacketUpdateCount)
			{
				UnityEngine.Debug.Log("ReceivePacket : " + oReceivePacket.miPacketType + "," + mlPacketUpdateCount);
				
				mlPacketUpdateCount++;
				
				mBackupReceivePacket = (ReceivePacket)mPacketReceiveQueue.Dequeue();
				// Dispatch runs on the main thread, so handlers can use the Unity API.
				mMultiDelegateRecviePacket(mBackupReceivePacket);
			}
		}
		}
	}
	
	//-----------------------------------------------------------
	// 보내고 받데 순서대로 걷어내기
	//-----------------------------------------------------------
	private void FixedUpdate()
	{
		UpdatePacket();
		
		// Repeats UpdatePacket while each call dispatches one more reply; it stops once a call
		// leaves the count unchanged, for instance when the head's number is not yet due or a send
		// went out.
		int iPrevReceiveCount = -1;
		while(mPacketReceiveQueue.Count > 0 && mPacketReceiveQueue.Count != iPrevReceiveCount)
		{
			iPrevReceiveCount = mPacketReceiveQueue.Count;
			UpdatePacket();
		}
		
		//보낸 Packet에 대해서 Receive가 이루어지지 않았을때
		if(mbSendCheck)
		{
			// Accumulates only while a send is unanswered; at a 0.02 s step it passes
			// NETWORK_CHECK_TIME of 5 after roughly 250 steps.
			mfSendTime += Time.fixedDeltaTime;
			if(mfSendTime > NETWORK_CHECK_TIME)
			{
				UnityEngine.Debug.Log("Reconnection SendPacket : " + mBackupSendPacket.miPacketType + "," + mlPacketUpdateCount);
				
				// On timeout the connection is reopened, the backed-up packet is resent and the
				// timer restarts, repeating each interval until bytes arrive.
				if(InAppData.mbIsUsingInApp)
				{
					ReconnectPayServer();
				}
				else
				{
					ReconnectGameServer();
				}
				
				int iSendComplete = mSocket.Send(mBackupSendPacket.mBaPacketData, mBackupSendPacket.mBaPacketData.Length, 0);
				if(iSendComplete != mBackupSendPacket.mBaPacketData.Length)
				{
				  	int iCount = iSendComplete;
				  	byte[] newByte = new byte[mBackupSendPacket.mBaPacketData.Length - iCount];
				  	while(true)
				  	{
						int ilength = mBackupSendPacket.mBaPacketData.Length - iCount;
						Buffer.BlockCopy(mBackupSendPacket.mBaPacketData, iCount, newByte, 0, ilength);
						iSendComplete = mSocket.Send(newByte, ilength, 0);
						if(iSendComplete == ilength)
						{
							break;
						}
						
						iCount += iSendComplete;
				  	}
				}
				
				mfSendTime = 0f;
			}
		}
		
		// The flag set by the receive thread is only cleared here.
		if(mbErrorMessage)
		{
			//패킷 에러
			mbErrorMessage = false;
		}
	}
	//---------------------------------------------------------------------------------
	// 패킷 수신
	//---------------------------------------------------------------------------------
	private void OnReceive()
	{
		// Runs on mThread. Each pass receives into mBaReceiveByte and cuts the bytes into frames
		// made of a 4-byte length, a 4-byte key and length-minus-4 encoded bytes. It stops, with
		// mbConnect false and mbErrorMessage true, on a closed connection, a bad length or a
		// connection reset.
		while (true)
		{
			// Zeroed on each pass so stale bytes from the previous receive cannot mix in.
			Array.Clear(mBaReceiveByte, 0, mBaReceiveByte.Length);
			
			try
			{
				if (mSocket.Connected)
				{
					int iRecv = mSocket.Receive(mBaReceiveByte);
					if (iRecv < 1)
					{
						UnityEngine.Debug.Log("서버와 접속이 끊어졌습니다.1");
						mbConnect = false;
						mbErrorMessage = true;
						break;
					}

					// Any received bytes count as the reply to the pending send and stop the
					// resend timer.
					mbSendCheck = false;
					mfSendTime = 0f;
					
					byte[] baTemp = new byte[iRecv];
					Buffer.BlockCopy(mBaReceiveByte, 0, baTemp, 0, iRecv);
					
					do
					{
						IPacketStream oPacketStream = new IPacketStream(baTemp);
						oPacketStream.StartReadStream();
						
						int iHeaderSize = 8;
						// With fewer than 8 bytes the size becomes int.MaxValue - 8, which passes
						// the range check and forces the branch below to receive more; otherwise
						// the length field minus the 4 key bytes gives the encoded size.
						int iPacketSize = iRecv < iHeaderSize ? int.MaxValue - iHeaderSize : oPacketStream.ReadInt32() - 4;
						// At least 2 bytes are needed to hold the packet type.
						if (iPacketSize < 2 || iPacketSize > int.MaxValue - iHeaderSize)
						{
							UnityEngine.Debug.Log("잘못된 패킷 크기 : " + iPacketSize);
							mbConnect = false;
							mbErrorMessage = true;
							return;
						}
						// An incomplete frame gets one more receive appended to baTemp, and the
						// loop parses again from the start.
						if (iRecv < (iPacketSize + iHeaderSize))
						{
							Array.Clear(mBaReceiveByte, 0, mBaReceiveByte.Length);		//!< 기존 BaReceive배열의 데이터 초기화. (패킷이 섞이면 안되므로...)
							int iRecvAdd = mSocket.Receive(mBaReceiveByte);		//!< 패킷 부족 -> 잘린 데이터가 더 있으면 받는다.
							if (iRecvAdd < 1)
							{
								UnityEngine.Debug.Log("서버와 접속이 끊어졌습니다.3");
								mbConnect = false;
								mbErrorMessage = true;
								return;
							}
							byte[] newByte = new byte[iRecv + iRecvAdd];        //!< 크기에 맞게 복사하기 위한 버퍼 생성   
							Buffer.BlockCopy(baTemp, 0, newByte, 0, iRecv);     //!< 이전의 데이터+부족한 데이터 같이 copy
							Buffer.BlockCopy(mBaReceiveByte, 0, newByte, iRecv, iRecvAdd); //!< 부족한 데이터 이어 복사
							baTemp = newByte;
							iRecv += iRecvAdd; //받은 크기만큼 증가
						}
						else 
						{
							sbyte[] scStreamKey = new sbyte[4];
							scStreamKey[0] = (sbyte)oPacketStream.ReadByte();
							scStreamKey[1] = (sbyte)oPacketStream.ReadByte();
							scStreamKey[2] = (sbyte)oPacketStream.ReadByte();
							scStreamKey[3] = (sbyte)oPacketStream.ReadByte();

							// Encoded bytes begin after the 8-byte header.
							byte[] Data = new byte[iPacketSize];
							Buffer.BlockCopy(baTemp, iHeaderSize, Data, 0, iPacketSize);
							
							// The key read from the wire goes through SwapKey before EnCode,
							// mirroring the send side, which puts SwapKey of its key on the wire.
							sbyte[] scDeKey = RC4.SwapKey(scStreamKey);
							lock(mRC4)
							{
								mRC4.EnCode(ref Data, Data.Length, scDeKey);
							}
							
							IPacketStream oPacketStream2 = new IPacketStream(Data);
							
							int vPacketType = oPacketStream2.ReadInt16();
							
							UnityEngine.Debug.Log("Receive Packet Type : " + vPacketType);
							
							mlPacketReceiveCount++;
							ReceivePacket oReceivePacket = new ReceivePacket();
							// Receive numbers run 1, 2, 3 on this thread and are matched against
							// mlPacketUpdateCount in UpdatePacket.
							oReceivePacket.mlPacketNumber = mlPacketReceiveCount;
							oReceivePacket.miPacketType = (short)vPacketType;
							// The first two decoded bytes are the type, so the body is iPacketSize
							// - 2 bytes.
							oReceivePacket.mBaPacketData = new byte[iPacketSize - 2];
							Buffer.BlockCopy(Data, 2, oReceivePacket.mBaPacketData, 0, oReceivePacket.mBaPacketData.Length);
							lock(mPacketReceiveQueue)
							{
								mPacketReceiveQueue.Enqueue(oReceivePacket);
							}

							//Data는 iHeaderSize + iPacketSize 갯수만큼이다.
							iPacketSize += iHeaderSize;
							// Example: 30 bytes holding a frame with length field 18 give
							// iPacketSize 14; the frame takes 22 bytes, and the remaining 8 move
							// to the front for the next pass.
							iRecv -= iPacketSize;
							
							//기존의 배열이 비워지지 않으므로.. 앞자리에서부터 복사해서 다시 BaReceive에 저장한다.
							Buffer.BlockCopy(baTemp, iPacketSize, baTemp, 0, iRecv);
						}
					}
					while (0 < iRecv);
				}
				else
				{
					UnityEngine.Debug.Log("서버와 접속이 끊어졌습니다.2");
					mbConnect = false;
					mbErrorMessage = true;
					break;
				}
			}
			catch (SocketException se)
			{
				// Only a connection reset ends the thread; other socket errors, such as a receive
				// timeout, fall through and the loop receives again.
				if(se.SocketErrorCode == SocketError.ConnectionReset)
				{
					UnityEngine.Debug.Log("Error code:" + se.Message + "Receiver BackgroundWork()" + se.ErrorCode);
					mbConnect = false;
					mbErrorMessage = true;
					break;
				}
			}
		}
	}
};
