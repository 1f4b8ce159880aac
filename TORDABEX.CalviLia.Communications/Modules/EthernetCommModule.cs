/*
 * Carries out request and reply exchanges with the remote end over one TCP socket, using a crypto
 * manager built from the pass phrase and a random 16-byte IV. Init connects and sends the IV in
 * clear once the socket is connected, then starts a background loop. That loop rebuilds the IV,
 * crypto manager and socket whenever the socket reports it is disconnected, until Stop cancels it
 * and it closes the socket. The public request methods build a small payload and go through
 * RequestFor or the chunked detailed-zone path, each retrying up to three times. Both paths call
 * Exchange under the shared lock, which encrypts, sends, receives until the frame is complete,
 * decrypts and then moves the IV on.
 */
using TORDABEX.CalviLia.Common;
using TORDABEX.CalviLia.Common.Configurations;
using TORDABEX.CalviLia.Common.Definitions;
using TORDABEX.CalviLia.Common.Logging;
using TORDABEX.CalviLia.Communications.Protocol;
using TORDABEX.CalviLia.Cryptography.Managed;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace TORDABEX.CalviLia.Communications.Modules
{
    /// <summary>
    /// Init must run before any request, since requests use _socket and _crypto, which Init
    /// creates; Run later replaces both on every reconnect.
    /// </summary>
    public class EthernetCommModule : ICommModule
    {
        /// <summary>
        /// Size of the buffer Receive allocates for each reply; a single read that fills all
        /// 1,000,000 bytes makes Receive read again.
        /// </summary>
        public const int BUFFER_SIZE = 1000000;

        /// <summary>
        /// Held around every Exchange and around every creation or replacement of _socket, _crypto
        /// and _initializationVector, so a reconnect cannot swap them in the middle of an exchange.
        /// </summary>
        private readonly object _syncObject = new object();
        /// <summary>
        /// Created once and only ever cancelled, never replaced. After Stop, a later Init starts a
        /// loop that skips its body at once and closes the socket.
        /// </summary>
        private CancellationTokenSource _checkSocketCancellationToken = new CancellationTokenSource();
        private Task _checkSocketConnectedTask = null;
        /// <summary>
        /// The IV that _crypto is built with. It is replaced together with _crypto on each
        /// reconnect and sent in clear right after a connect.
        /// </summary>
        private byte[] _initializationVector;
        private ICryptoManager _crypto;
        private Socket _socket;
        private string _panelId;
        private string _ip;
        private short _port;
        private CalviLiaSettings _settings;
        /// <summary>
        /// UTF-8 bytes of the configured pass phrase, reused for every new crypto manager made
        /// after a reconnect.
        /// </summary>
        private byte[] _passPhrase;

        /// <summary>
        /// Only stores the id; no socket or crypto manager exists until Init runs.
        /// </summary>
        public EthernetCommModule(string panelId)
        {
            _panelId = panelId;
        }

        /// <summary>
        /// Inicializa o modulo de comunicação Ethernet com as definições informadas.
        /// </summary>
        /// <param name="settings"></param>
        public virtual void Init(CalviLiaSettings settings)
        {
            _settings = settings;

            _ip = settings.Ethernet_IP;
            _port = settings.Ethernet_Port;
            // Encoding.UTF8.GetBytes throws on a null PassPhrase, so a missing pass phrase fails
            // here before any connect is tried.
            _passPhrase = Encoding.UTF8.GetBytes(settings.PassPhrase);

            // Holding the lock while the IV, crypto manager and socket are set up means a
            // concurrent Exchange waits until all three belong together.
            lock (_syncObject)
            {
                _initializationVector = GetInitializationVector();
                _crypto = new CryptoManager_NetFramework(_passPhrase, _initializationVector);
                // Connect logs a failure and still returns the socket, so a failed first connect
                // is left for the background loop to retry, and the IV goes out when it connects.
                _socket = Connect();

                /// Envia o IV de uma vez apenas logo após a conexão do socket ser feita.
                if (_socket.Connected)
                    SendIV();
            }

            /// Inicia task para verificar se socket está conectado.
            _checkSocketConnectedTask = new Task(Run);
            // The loop ends only through Stop; the task takes no token, so that it still runs and
            // closes the socket when Stop comes before it starts. Calling Init again starts a
            // second loop on the same token.
            _checkSocketConnectedTask.Start();
        }

        /// <summary>
        /// Cancela a task que verifica se o socket está conectado.
        /// </summary>
        public virtual void Stop()
        {
            // Only signals the token. Run sees it after its current 100 ms pause, leaves its loop
            // and closes the socket; Stop returns without waiting for that.
            _checkSocketCancellationToken.Cancel();
        }

        /// <summary>
        /// Socket.Connected reports the state as of the last send or receive, so a dropped link is
        /// found only after an operation on it has failed. The check then rebuilds everything under
        /// the lock. If the new connect fails, Connect still returns the socket, SendIV throws on
        /// it, the exception is dropped, and the next pass 100 ms later tries again.
        /// </summary>
        private void Run()
        {
            while (!_checkSocketCancellationToken.IsCancellationRequested)
            {
                if (!_socket.Connected)
                {
                    lock (_syncObject)
                    {
                        try
                        {
                            /// Novo IV.
                            _initializationVector = GetInitializationVector();
                            // The new IV and crypto manager are made before the connect, so the IV
                            // that SendIV sends is the one the new _crypto encrypts with.
                            _crypto = new CryptoManager_NetFramework(_passPhrase, _initializationVector);

                            /// Reconecta o socket.
                            _socket.Close();
                            _socket = Connect();

                            /// Envia o IV de uma vez apenas logo após a conexão do socket ser feita.
                            SendIV();

                            // Não fecha o _socket aqui!
                        }
                        catch (Exception ex)
                        {

                        }
                    }
                }

                // This pause sets how often a lost connection is retried.
                Thread.Sleep(100);
            }

            // Runs once after Stop. The socket is shut down if it is still connected, and closed
            // either way.
            lock (_syncObject)
            {
                if (_socket.Connected)
                    _socket.Shutdown(SocketShutdown.Both);
                _socket.Close();
            }
        }

        /// <summary>
        /// Commands with no payload go through the RequestFor overload that passes null as data.
        /// </summary>
        public bool RequestForGeneralStatus(string userCode, out Handshake handshake)
        {
            return RequestFor(userCode, ProtocolCommandsForRequests.RequestForGeneralStatus, out handshake, EthernetCommModule.BUFFER_SIZE);
        }
        public Handshake RequestForZoneStatus(string userCode, short fromZoneId, short toZoneId, ProtocolCommandsForRequests command = ProtocolCommandsForRequests.RequestForZoneStatus)
        {
            return RequestForZoneStatus_v1(userCode, fromZoneId, toZoneId, command);

        }
        /// <summary>
        /// Same as RequestForDetailedZoneStatus, except that the command must be given.
        /// </summary>
        public Handshakes RequestForZonesStatus(string userCode, short fromZoneId, short toZoneId, ProtocolCommandsForRequests command)
        {

            return RequestForDetailedZoneStatus(userCode, fromZoneId, toZoneId, command);
        }
        /// <summary>
        /// The bool from RequestFor is dropped. The handshake has a null Response when no reply
        /// bytes came; otherwise its Message holds what TryParse reported.
        /// </summary>
        private Handshake RequestForZoneStatus_v1(string userCode, short fromZoneId, short toZoneId, ProtocolCommandsForRequests command)
        {
            var data = new List<byte>();
            // BitConverter writes each short in the machine's byte order, two bytes each, so the
            // payload is 4 bytes: the from id in bytes 0–1 and the to id in bytes 2–3.
            data.AddRange(BitConverter.GetBytes(fromZoneId));
            data.AddRange(BitConverter.GetBytes(toZoneId));
            Handshake handshake;
            RequestFor(userCode, command, data.ToArray(), out handshake, EthernetCommModule.BUFFER_SIZE);
            return handshake;
        }
        /// <summary>
        /// Uses the same 4-byte range payload as the zone requests, with program ids instead.
        /// </summary>
        public bool RequestForProgramStatus(string userCode, short fromProgramId, short toProgramId, out Handshake handshake)
        {
            var data = new List<byte>();
            data.AddRange(BitConverter.GetBytes(fromProgramId));
            data.AddRange(BitConverter.GetBytes(toProgramId));
            return RequestFor(userCode, ProtocolCommandsForRequests.RequestForProgramStatus, data.ToArray(), out handshake, EthernetCommModule.BUFFER_SIZE);
        }
        public bool RequestForEventSynchronization(string userCode, out Handshake handshake)
        {
            return RequestFor(userCode, ProtocolCommandsForRequests.RequestForEventDownloadSyncronization, out handshake, EthernetCommModule.BUFFER_SIZE);
        }
        public bool RequestForClock(string userCode, out Handshake handshake)
        {
            return RequestFor(userCode, ProtocolCommandsForRequests.RequestForClock, out handshake, EthernetCommModule.BUFFER_SIZE);
        }
        public bool RequestForInputExpansionStatus(string userCode, short fromExpansionId, short toExpansionId, out Handshake handshake)
        {
            var data = new List<byte>();
            data.AddRange(BitConverter.GetBytes(fromExpansionId));
            data.AddRange(BitConverter.GetBytes(toExpansionId));
            return RequestFor(userCode, ProtocolCommandsForRequests.RequestForInputExpansionStatus, data.ToArray(), out handshake, EthernetCommModule.BUFFER_SIZE);
        }
        /// <summary>
        /// Splits a zone range into chunks of 120 / bytesPerZone zones, sends them one after
        /// another and collects the handshake of each chunk that succeeds. A chunk that fails three
        /// times is left out, so the result can hold fewer handshakes than there were runs.
        /// </summary>
        public Handshakes RequestForDetailedZoneStatus(string userCode, short fromZoneId, short toZoneId, ProtocolCommandsForRequests command = ProtocolCommandsForRequests.RequestForDetailedZoneStatus)
        {
            var handshakes = new Handshakes();
            try
            {
                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();

                /// Calcula quantos zonas tem de ser solicitadas por vez.
                int bytesPerZone = EthernetCommModuleListener.GetBytesPerZone(command);
                // Example: with bytesPerZone 4, zones 1 to 100 give 100 zones at 30 per run. 100 /
                // 30 = 3 runs, plus 1 for the remainder of 10, makes 4 runs covering 1–30, 31–60,
                // 61–90 and 91–100.
                int numberOfZonesToRequest = (toZoneId - fromZoneId) + 1;
                // A bytesPerZone of 0 throws here. One above 120 gives 0 zones per run, so the
                // division below throws DivideByZeroException, which the outer catch logs before
                // returning an empty list.
                int numberOfZonesPerRun = (120 / bytesPerZone);
                short runs = (short)(numberOfZonesToRequest / numberOfZonesPerRun);
                // When toZoneId is below fromZoneId, runs stays 0 and nothing is sent. For
                // example, 5 to 1 gives -3 zones, -3 / 30 = 0, and the remainder -3 is not above
                // 0.
                if ((numberOfZonesToRequest % numberOfZonesPerRun) > 0)
                {
                    runs += 1;
                }

                for (int k = 0; k < runs; k++)
                {

                    Handshake handshake = null;
                    var startZoneIdToRequest = (short)(k * numberOfZonesPerRun + fromZoneId);
                    var endZoneIdToRequest = (short)(startZoneIdToRequest + (numberOfZonesPerRun - 1));
                    // Clamps the last chunk so it ends at toZoneId.
                    var endZoneId = endZoneIdToRequest < toZoneId ? endZoneIdToRequest : toZoneId;

                    var data = new List<byte>();
                    data.AddRange(BitConverter.GetBytes(startZoneIdToRequest));
                    data.AddRange(BitConverter.GetBytes(endZoneId));

                    bool success = false;

                    int attempts = 0; /// mais 2 tentativas sobre o total de 3.
                    do
                    {
                        try
                        {
                            // The lock is taken once per attempt, so other requests or a reconnect
                            // can run between two attempts for the same chunk.
                            lock (_syncObject)
                            {
                                // Detailed status sends the request padded to a 16-byte block,
                                // unlike RequestFor, which sends it unpadded.
                                success = GetZoneDetailedStatus_partial(userCode, command, data.ToArray(), out handshake, EthernetCommModule.BUFFER_SIZE);
                            }
                        }
                        catch (Exception ex)
                        {
                            Logger.LogException(LogSources.Remoting, ex, true);
                        }

                        if (success)
                            handshakes.Add(handshake);
                        else
                            Thread.Sleep(200);

                        attempts++;
                    }
                    while (!success && attempts < 3);
                }

                stopwatch.Stop();

                /// Log demorado da solicitação
                Logger.LogDebug(LogSources.Remoting, $"RequestForDetailedZoneStatus {command.ToString()}: elapsed = {stopwatch.ElapsedMilliseconds}ms");
            }
            catch (Exception ex)
            {
                Logger.LogException(LogSources.Remoting, ex, true);
            }

            return handshakes;
        }
        /// <summary>
        /// Sends the 16 IV bytes unencrypted in a single Send call and echoes them as hex to the
        /// console, before any encrypted request on that connection.
        /// </summary>
        private void SendIV()
        {
            Console.WriteLine($"Send IV  : {_initializationVector.PrintAsHex()}");
            _socket.Send(_initializationVector);
        }

        /// <summary>
        /// One detailed-status attempt, with no retry of its own; the caller must hold the sync
        /// lock because Exchange uses the shared socket and crypto state. It returns true only when
        /// reply bytes arrived and TryParse accepted them.
        /// </summary>
        private bool GetZoneDetailedStatus_partial(string userCode, ProtocolCommandsForRequests command, byte[] data, out Handshake handshake, int expectedDataSize = EthernetCommModule.BUFFER_SIZE)
        {
            handshake = new Handshake();

            var request = new RequestMessage(userCode, command, data);
            handshake.Request = request;

            var rawRequestData = request.FillRawData();

            List<byte> response;
            var responseData = Exchange(rawRequestData, 16, expectedDataSize, out response); //16 = BlockSize

            // An empty reply fails the attempt without a ResponseMessage being built.
            if ((response.Count == 0))
            {
                Logger.LogError(LogSources.Remoting, "Failed to request message: " + $"UseCode=<hidden>, command={command}, data=<<{data.PrintAsDec()}>>.");
                return false;
            }

            handshake.Response = new ResponseMessage(responseData);
            // The ciphertext is kept on the response alongside the decrypted message.
            handshake.Response.EncryptedBytes = response;
            string message;
            var success = handshake.Response.TryParse(out message);
            handshake.Message = message;

            if (success && handshake.Response != null)
            {
                return true;
            }

            Logger.LogError(LogSources.Remoting, "Failed to request message: " + $"UseCode=<hidden>, command={command}, data=<<{data.PrintAsDec()}>>.");
            return false;
        }

        /// <summary>
        /// The payload is 3 bytes: programId as two bytes in machine order, then the command as one
        /// byte. The RequestFor result is not used, so the method returns true with "ok", and the
        /// outcome is read from the handshake.
        /// </summary>
        public bool SendCommandToProgram(string userCode, short programId, ProtocolCommands.ProgramCommands command, out Handshake handshake, out string message)
        {
            var data = new List<byte>();
            data.AddRange(BitConverter.GetBytes(programId));
            data.Add((byte)command);

            RequestFor(userCode, ProtocolCommandsForRequests.Arming_Disarming_Bypass_OfProgram, data.ToArray(), out handshake, EthernetCommModule.BUFFER_SIZE);

            message = "ok";
            return true;
        }

        /// <summary>
        /// Uses the same 3-byte layout as SendCommandToProgram, with zoneId; the outcome is
        /// likewise found only in the handshake.
        /// </summary>
        public bool SendCommandToZone(string userCode, short zoneId, ProtocolCommands.ZoneCommands command, out Handshake handshake, out string message)
        {
            var data = new List<byte>();
            data.AddRange(BitConverter.GetBytes(zoneId));
            data.Add((byte)command);

            RequestFor(userCode, ProtocolCommandsForRequests.IsolationReintegrationOfZone, data.ToArray(), out handshake, EthernetCommModule.BUFFER_SIZE);

            message = "ok";
            return true;
        }

        public Handshake RequestForZoneSettings(string userCode, short fromZoneId, short toZoneId)
        {
            var data = new List<byte>();
            data.AddRange(BitConverter.GetBytes(fromZoneId));       //byte 0 e byte 1 = fromZoneId
            data.AddRange(BitConverter.GetBytes(toZoneId));         //byte 2 e byte 3 = ToZoneId
            Handshake handshake;
            RequestFor(userCode, ProtocolCommandsForRequests.RequestForZoneSettings, data.ToArray(), out handshake, EthernetCommModule.BUFFER_SIZE);
            return handshake;
        }
        public Handshake RequestForZoneDescription(string userCode, short fromZoneId, short toZoneId)
        {
            var data = new List<byte>();
            data.AddRange(BitConverter.GetBytes(fromZoneId)); //byte[0] byte[1] 
            data.AddRange(BitConverter.GetBytes(toZoneId));   //byte[2] byte[3] 
            Handshake handshake;
            RequestFor(userCode, ProtocolCommandsForRequests.RequestForZoneDescription, data.ToArray(), out handshake, EthernetCommModule.BUFFER_SIZE);
            return handshake;
        }
        public Handshake RequestForProgramDescription(string userCode, short fromProgramId, short toProgramId)
        {
            var data = new List<byte>();
            data.AddRange(BitConverter.GetBytes(fromProgramId));
            data.AddRange(BitConverter.GetBytes(toProgramId));
            Handshake handshake;
            RequestFor(userCode, ProtocolCommandsForRequests.RequestForProgramDescription, data.ToArray(), out handshake, EthernetCommModule.BUFFER_SIZE);
            return handshake;
        }

        /// <summary>
        /// Overload for commands with no payload; it passes null as data to the full RequestFor.
        /// </summary>
        private bool RequestFor(string userCode, ProtocolCommandsForRequests command, out Handshake handshake, int expectedDataSize = EthernetCommModule.BUFFER_SIZE)
        {
            return RequestFor(userCode, command, null, out handshake, EthernetCommModule.BUFFER_SIZE);
        }
        /// <summary>
        /// Builds the request once and tries the exchange up to three times, 200 ms apart. Only a
        /// missing or empty reply, including one lost to an exception in Exchange, leads to a
        /// retry. Once bytes arrive the loop stops, so a reply that TryParse rejects is not
        /// retried. Returns true only for a reply that parsed.
        /// </summary>
        private bool RequestFor(string userCode, ProtocolCommandsForRequests command, byte[] data, out Handshake handshake, int expectedDataSize = EthernetCommModule.BUFFER_SIZE)
        {
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();

            handshake = new Handshake();
            bool success = false;
            try
            {
                var request = new RequestMessage(userCode, command, data);
                handshake.Request = request;

                var rawRequestData = request.FillRawData();

                /// Solicitação da Placa.
                List<byte> response = null;
                byte[] responseData = null;

                bool isSuccess = false;

                int attempts = 0; /// mais 2 tentativas sobre o total de 3.
                do
                {
                    try
                    {
                        lock (_syncObject)
                        {
                            // A blockSize of 0 sends the request unpadded.
                            responseData = Exchange(rawRequestData, 0, expectedDataSize, out response);
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.LogException(LogSources.Remoting, ex, true);
                    }

                    // If Exchange throws, responseData still holds the previous attempt's null or
                    // empty value, so the attempt counts as failed.
                    isSuccess = responseData != null && responseData.Length != 0;
                    if (isSuccess)
                    {
                        handshake.Response = new ResponseMessage(responseData);
                        handshake.Response.EncryptedBytes = response;

                        string message;
                        success = handshake.Response.TryParse(out message);
                        handshake.Message = message;
                    }
                    else
                    {
                        Thread.Sleep(200);
                    }

                    attempts++;
                }
                while (!isSuccess && attempts < 3);
            }
            catch (Exception ex)
            {
                Logger.LogException(LogSources.Remoting, ex, true);
            }


            stopwatch.Stop();

            /// Log demorado da solicitação
            Logger.LogDebug(LogSources.Remoting, $"RequestFor {command}: elapsed = {stopwatch.ElapsedMilliseconds}ms");

            if (success && handshake.Response != null)
            {
                return true;
            }

            Logger.LogError(LogSources.Remoting, "Failed to request message: " + $"UseCode=<hidden>, command={command}, data=<<{data.PrintAsDec()}>>.");
            return false;
        }

        /// <summary>
        /// One exchange on the connection: the raw request (padded with zeros to blockSize when one
        /// is given) is encrypted and sent, the reply is received and decrypted, and the IV moves
        /// on for the next exchange. The caller must hold the sync lock.
        /// </summary>
        protected virtual byte[] Exchange(byte[] rawRequestData, int blockSize, int expectedDataSize, out List<byte> response)
        {
            // With a blockSize, CompleteWithZeros makes the request exactly blockSize bytes: a
            // shorter request is zero-filled and a longer one is cut to blockSize.
            var cipherRequestData = _crypto.Encrypt(blockSize > 0 ? CompleteWithZeros(rawRequestData, blockSize) : rawRequestData);
            SendReceive(cipherRequestData, expectedDataSize, out response);
            // The reply is decrypted with the same _crypto state that encrypted the request,
            // before the IV moves on.
            var responseData = _crypto.Decrypt(response.ToArray());

            /// Prepare for next resynchronization
            /// This does not guarantee the IV will be equals. May fail.
            _crypto.RecreateIV();
            // If Send, Receive or Decrypt throws, RecreateIV is never reached, so the IV does not
            // move on for that exchange.
            return responseData;
        }

        /// <summary>
        /// Sends the request in one Socket.Send call, then reads the reply with Receive.
        /// </summary>
        private void SendReceive(byte[] requestBytes, int expectedDataSize, out List<byte> encryptedResponseBytes)
        {
            _socket.Send(requestBytes);
            encryptedResponseBytes = Receive(expectedDataSize);
        }

        /// <summary>
        /// Sends the whole array by repeating Send from the offset already sent. For example, 10
        /// bytes sent as 6 then 4 end with bytesSent at 10 and nothing left. A Send that returns 0
        /// raises SocketException. Any exception is printed to the console and rethrown. The bytes
        /// go out as given, without the encryption Exchange applies.
        /// </summary>
        public void SendBytes(byte[] bytesToSend)
        {
            try
            {
                int totalBytesToSend = bytesToSend.Length;
                int bytesSent = 0;

                while (totalBytesToSend > 0)
                {
                    int sendResult = _socket.Send(bytesToSend, bytesSent, totalBytesToSend, SocketFlags.None);

                    if (sendResult == 0)
                    {
                        // Connection closed or other error
                        throw new SocketException();
                    }

                    bytesSent += sendResult;
                    totalBytesToSend -= sendResult;
                }
            }
            catch (SocketException ex)
            {
                Console.WriteLine("Error sending data: " + ex.Message);
                throw;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Unexpected error sending data: " + ex.Message);
                throw;
            }
        }

        private void Log(string s)
        {
            Logger.LogDebug(LogSources.Remoting, s);
        }

        /// <summary>
        /// Fills 16 bytes from the system cryptographic random generator, then reduces each modulo
        /// 255. That turns 255 into 0 and leaves 0–254 unchanged, so every byte falls in 0–254.
        /// </summary>
        private byte[] GetInitializationVector()
        {
            byte[] iv = new byte[16];
            using (var random = RandomNumberGenerator.Create())
            {
                random.GetBytes(iv);
            }
            for (int i = 0; i < iv.Length; i++)
            {
                iv[i] = (byte)(iv[i] % 255);
            }
            return iv;
        }

        /// <summary>
        /// Creates a new IPv4 TCP socket with keep-alive, taking its receive timeout from
        /// CalviLiaSettings.Default rather than from the settings given to Init. A failed connect
        /// is logged and the unconnected socket is still returned, so callers check Connected or
        /// let the first Send throw.
        /// </summary>
        private Socket Connect()
        {
            var socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            // When this timeout, in milliseconds, elapses during a read, Socket.Receive throws
            // SocketException, which reaches the retry loop of the request that was waiting.
            socket.ReceiveTimeout = CalviLiaSettings.Default.DevMode_SocketReceiveTimeout;

            // This will enable Keep-Alive messages
            socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.KeepAlive, true);
            try
            {
                socket.Connect(_ip, _port);
            }
            catch (Exception ex)
            {
                Logger.LogError(LogSources.Remoting, ex.ToString());
            }

            return socket;
        }

        /// <summary>
        /// Reads into a buffer of the given size and reads again while a read fills it completely
        /// or the deciphered reply still lacks part of its frame, as a reply may come in several
        /// segments.
        /// </summary>
        private List<byte> Receive(int expectedDataSize)
        {
            // With the BUFFER_SIZE every caller here passes, each reply allocates a 1,000,000-byte
            // buffer.
            byte[] buffer = new byte[expectedDataSize];

            List<byte> data = new List<byte>();

            int received;
            // Example: a first read of 40 bytes that decrypts to a frame starting with 2, with 50
            // in byte 2, needs 55 bytes, so another read follows. A read of 0 ends the loop
            // whatever has arrived. Each check decrypts all bytes so far with _crypto, and
            // Exchange decrypts them again afterwards.
            do
            {
                // Blocks until some bytes arrive, the peer closes the connection (which returns 0)
                // or the receive timeout throws.
                received = _socket.Receive(buffer, 0, buffer.Length, SocketFlags.None);
                data.AddRange(buffer.Take(received));
            }
            while (received == buffer.Length || (received > 0 && FrameIsShort(_crypto.Decrypt(data.ToArray()))));
            return data;
        }

        /// <summary>
        /// Whether a reply that begins with STX is shorter than its frame: STX, command, data
        /// length, then the data and the two CRC bytes.
        /// </summary>
        private static bool FrameIsShort(byte[] reply)
        {
            // Example: a reply whose byte 2 is 10 needs 15 bytes, so 12 bytes is short and 15 is
            // not. A reply under 5 bytes is short, since byte 2 may not have arrived yet. A reply
            // not starting with 2 is never short.
            return reply.Length > 0 && reply[0] == 2 && (reply.Length < 5 || reply.Length < reply[2] + 5);
        }

        /// <summary>
        /// Returns exactly length bytes: input bytes copied from the start, with the rest left
        /// zero. A null input gives all zeros, and input bytes past length are dropped.
        /// </summary>
        private byte[] CompleteWithZeros(byte[] input, int length)
        {
            byte[] completed = new byte[length];
            for (int i = 0; i < length; i++)
            {
                if (input == null || input.Length - 1 < i)
                {
                    break;
                }

                completed[i] = input[i];
            }

            return completed;
        }
    }

}
