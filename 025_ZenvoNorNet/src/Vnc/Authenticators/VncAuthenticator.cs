/*
 * Performs VNC challenge-response authentication over an RfbStream. Authenticate reads a 16-byte
 * challenge, DES-encrypts it in ECB mode with a key from VncPasswordHash, writes the 16-byte
 * response, then reads the server's security result. The key is built from the password's first
 * eight characters as UTF-8 bytes, with each byte's bit order reversed.
 */
using System;
using System.Security.Cryptography;

using System.IO;
using System.Linq;
using ZenvoNor.Net.Rfb;

namespace ZenvoNor.Net.Vnc.Authenticators {
  /// <summary>
  /// RFBプロトコルでのVNC認証方式を実装したクラス
  /// </summary>
  internal class VncAuthenticator : IRfbAuthenticator {
    /// <summary>
    /// 認証で使用するパスワード
    /// </summary>
    private string Password { get; set; }

    public RfbSecurityType Type {
      get { return RfbSecurityType.VncAuthentication; }
    }
    
    /// <summary>
    ///               Generate authenticator object.
    /// </summary>
    public VncAuthenticator(string password) {
      Password = password;
    }

    /// <summary>
    /// RFBプロトコルに則って認証処理を行う
    /// </summary>
    public void Authenticate(RfbStream rfb) {
      // 現状ではVNC認証方式にしか対応していない
      string msg;
      // A null password throws before anything is read from or written to the stream.
      if (Password == null) {
        // 認証情報が無いよ
        msg = "VNC Authentication password is needed.";
        Log.Error(msg);
        throw new VncCertificationException(msg); 
      }
      var challenge = ReadVncAuthenticationChallenge(rfb);
      WriteVncAuthenticationResponse(rfb, DesEncrypt(challenge, VncPasswordHash(Password)));
      rfb.ReadSecurityResult();
    }

    /// <summary>
    /// constant 16 bytes
    /// </summary>
    public byte[] ReadVncAuthenticationChallenge(RfbStream rfb) {
      rfb.FillIn(16, "VNC Authentication");
      return rfb.ReadBytes(16, "challenge");
    }

    public void WriteVncAuthenticationResponse(RfbStream rfb, byte[] response) {
      if (response.Length != 16) {
        throw new VncCertificationException("Vnc authentication calculation error.");
      }
      rfb.Reserve(16, "VNC Authentication");
      rfb.WriteBytes(response, "response");
      rfb.Flush();
    }

    /// <summary>
    /// Hashing algorithm for VNC
    /// </summary>
    public static byte[] VncPasswordHash(string password) {
      var hash = new byte[8];
      // UTF-8 can give more than eight bytes for eight characters, so the copy is capped at eight;
      // shorter input leaves the remaining key bytes zero.
      if (password.Length >= 8) {
        var bytes = System.Text.Encoding.UTF8.GetBytes(password.Substring(0, 8));
        Array.Copy(bytes, hash, Math.Min(8, bytes.Length));
      } else {
        var bytes = System.Text.Encoding.UTF8.GetBytes(password);
        Array.Copy(bytes, hash, Math.Min(8, bytes.Length));
      }
      for (int i = 0; i < 8; i++) {
        var c = hash[i];
        // These three swaps reverse the byte's bit order, e.g. 0x06 (00000110) becomes 0x60
        // (01100000).
        c = (byte)(((c >> 4) & 0x0F) | ((c & 0x0F) << 4));
        c = (byte)(((c >> 2) & 0x33) | ((c & 0x33) << 2));
        c = (byte)(((c >> 1) & 0x55) | ((c & 0x55) << 1));
        hash[i] = c;
      }
      return hash;
    }

    public static byte[] DesEncrypt(byte[] message, byte[] key) {
      var des = new DESCryptoServiceProvider();
      //堅牢性のあるパディングをDonwbandEncoder上位でやるため認証時は不要
      des.Padding = PaddingMode.None;
      des.Mode = CipherMode.ECB;
      try {
        using (var enc = new MemoryStream()) {
          var transform = des.CreateEncryptor(key, null);
          using (var cEnc = new CryptoStream(enc, transform, CryptoStreamMode.Write)) {
            cEnc.Write(message, 0, message.Length);
          }
          return enc.ToArray();
        }
      } catch (CryptographicException ex) {
        Log.Error(ex);

        throw new VncCertificationException(ex.Message, ex);
      }
    }
  }
}
