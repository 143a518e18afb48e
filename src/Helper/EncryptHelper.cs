/*
 * Wraps BouncyCastle SM4 and SM2 around keys read from Global.inf.MobilePay on every call, so
 * changed keys apply without making a new helper. encrypt00 and decrypt00 are inverse Base64
 * wrappers around one shared sm4 routine. sign and verify both go through signer4, which
 * initializes an SM2Signer and feeds it the canonical text, so the caller only generates or checks
 * the signature.
 */
using System;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Org.BouncyCastle.Asn1.X9;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Paddings;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Crypto.Signers;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Utilities.Encoders;
using DordaVik.Variables;

namespace DordaVik.Helper
{
    /// <summary>
    /// 移动支付报文加解密与验签，密钥取自 Global.inf.MobilePay：
    /// data 的紧凑 JSON 以 SM4（ECB，PKCS7 填充，密钥为 secretKey 的十六进制）加密，Base64 即 encData；
    /// signData 为 SM3withSM2 签名（privateKey 为私钥的十六进制，publicKey 为未压缩公钥点的十六进制）的 Base64，
    /// 签名原文为报文（data 为明文，不含 encData、signData）按属性名排序后的紧凑 JSON
    /// </summary>
    class EncryptHelper
    {
        /// <summary>
        /// sm2p256v1 is the named SM2 curve. Its curve, base point G, order N and cofactor H form
        /// the domain that both public and private key parameters need.
        /// </summary>
        private static readonly X9ECParameters sm2 = Org.BouncyCastle.Asn1.GM.GMNamedCurves.GetByName("sm2p256v1");
        private static readonly ECDomainParameters domain = new ECDomainParameters(sm2.Curve, sm2.G, sm2.N, sm2.H);

        public string decrypt00(string encData)
        {
            return Encoding.UTF8.GetString(sm4(false, Convert.FromBase64String(encData)));
        }

        public string encrypt00(string data)
        {
            return Convert.ToBase64String(sm4(true, Encoding.UTF8.GetBytes(data)));
        }

        public bool verify(JObject jo, string signData)
        {
            // DecodePoint takes the hex of an encoded point; the uncompressed form is 04 followed
            // by X and Y.
            SM2Signer signer = signer4(jo, false, new ECPublicKeyParameters(sm2.Curve.DecodePoint(Hex.Decode(Global.inf.MobilePay.publicKey)), domain));
            return signer.VerifySignature(Convert.FromBase64String(signData));
        }

        public string sign(JObject jo)
        {
            // The private key is parsed as a base-16 integer, so leading zeros in the hex make no
            // difference.
            SM2Signer signer = signer4(jo, true, new ECPrivateKeyParameters(new BigInteger(Global.inf.MobilePay.privateKey, 16), domain));
            return Convert.ToBase64String(signer.GenerateSignature());
        }

        private static SM2Signer signer4(JObject jo, bool forSigning, ECKeyParameters key)
        {
            SM2Signer signer = new SM2Signer();
            signer.Init(forSigning, key);
            // Only top-level properties are sorted ordinally. Nested objects such as data keep
            // their order, so a verifier must see the same nested order the signer used.
            byte[] text = Encoding.UTF8.GetBytes(new JObject(jo.Properties().OrderBy(p => p.Name, StringComparer.Ordinal)).ToString(Formatting.None));
            signer.BlockUpdate(text, 0, text.Length);
            return signer;
        }

        private static byte[] sm4(bool encrypt, byte[] input)
        {
            // Using the bare engine with no chaining mode gives ECB. SM4 takes a 128-bit key, so
            // secretKey must be 32 hex digits.
            PaddedBufferedBlockCipher cipher = new PaddedBufferedBlockCipher(new SM4Engine(), new Pkcs7Padding());
            cipher.Init(encrypt, new KeyParameter(Hex.Decode(Global.inf.MobilePay.secretKey)));
            return cipher.DoFinal(input);
        }
    }
}
