/*
 * Provides extension-method checks shared by the request validators. Each check returns quietly
 * when the value passes and throws an Http*Exception naming the parameter when it fails. The port,
 * VLAN and IP checks build on one another: multi-port calls range, single-port, port and range
 * checks in turn, and the VLAN checks also end in ValidateRange.
 */
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Models.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;

namespace ZenvoNor.WebConnector.Models.Validator
{
	public static class BaseValidator
	{
		public static void ValidateNotNull(this object v, string paramName)
		{
			if (v != null)
				return;

			throw new HttpArgumentNullException(paramName, v);
		}

		public static void ValidateBlank(this string v, string paramName)
		{
			if (v.IsBlank())
				return;

			throw new HttpInvalidArgumentException(string.Format("{0} is not null", paramName));
		}

		public static void ValidateNotBlank(this string v, string paramName)
		{
			if (v.IsNotBlank())
				return;

			throw new HttpArgumentNullException(paramName, v);
		}

		public static void ValidateNotEmpty(this StringCollection v, string paramName)
		{
			if (v.IsNotEmpty())
				return;

			throw new HttpArgumentEmptyException(paramName, v);
		}

		/// <summary>
		/// The int value is widened to long so that one range check serves both overloads. The
		/// bounds are inclusive.
		/// </summary>
		public static void ValidateRange(this int v, string paramName, int min, int max)
		{
			ValidateRange((long) v, paramName, min, max);
		}

		public static void ValidateRange(this long v, string paramName, int min, int max)
		{
			if (min <= v && v <= max)
				return;

			throw new HttpInvalidArgumentException(string.Format("Invalid range: {0}={1} (min={2}, max={3})", paramName, v, min, max));
		}

		/// <summary>
		/// Calls ToEnum only for its checks, and the parsed value is discarded.
		/// </summary>
		public static void ValidateEnum<T>(this string v, string paramName) where T : struct
		{
			v.ToEnum<T>(paramName);
		}

		public static void ValidateRequestTypeIsAdd(this string v, string paramName)
		{
			var requestType = v.ToEnum<WebNetworkProfileRequest>(paramName);
			if (requestType == WebNetworkProfileRequest.Add)
				return;

			throw new HttpInvalidArgumentException(string.Format("{0} is not 'add': RequestType='{1}'", paramName, v));
		}

		/// <summary>
		/// Accepts a comma list whose items are single ports or start-end ranges, for example
		/// "80,443,1000-2000". Any HttpInvalidArgumentException from an item is rethrown with the
		/// whole value in the message. After every item has passed, duplicate numbers are rejected.
		/// </summary>
		public static void ValidateMultiPort(this string v, string paramName)
		{
			ValidateNotBlank(v, paramName);

			// A value with no comma is treated as a list of one.
			var ports = v.Contains(',') ? v.Split(',') : new string[] { v };

			foreach (var port in ports)
			{
				try
				{
					if (port.Contains('-'))
						ValidatePortRange(port, paramName);
					else
						ValidateSinglePort(port, paramName);
				}
				catch (HttpInvalidArgumentException ex)
				{
					throw new HttpInvalidArgumentException(string.Format("Invalid multi port format: {0}={1}", paramName, v), ex);
				}
			}

			ValidateUniqPort(v, paramName);
		}

		/// <summary>
		/// Requires exactly one hyphen. Both ends must be valid ports and the start must be
		/// strictly lower than the end, so "1000-2000" passes while "2000-1000" and "80-80" fail.
		/// </summary>
		internal static void ValidatePortRange(string v, string paramName)
		{
			ValidateNotBlank(v, paramName);

			var range = v.Trim().Split('-');
			if (range.Length != 2)
				throw new HttpInvalidArgumentException(string.Format("Invalid port range format: {0}={1}", paramName, v));

			ValidateSinglePort(range[0], paramName);
			ValidateSinglePort(range[1], paramName);

			// Both sides were already parsed by ValidateSinglePort before this comparison runs.
			if (int.Parse(range[0]) >= int.Parse(range[1]))
				throw new HttpInvalidArgumentException(string.Format("Invalid port range: {0}={1}", paramName, v));
		}

		public static void ValidateSinglePort(this string v, string paramName)
		{
			ValidateNotBlank(v, paramName);

			int port;
			if (!int.TryParse(v.Trim(), out port))
				throw new HttpInvalidArgumentException(string.Format("Invalid port number format: {0}={1}", paramName, v));

			ValidatePort(port, paramName);
		}

		/// <summary>
		/// Zero means the port is unset, so the range check is skipped.
		/// </summary>
		public static void ValidatePortIfNotZero(this int v, string paramName)
		{
			if (v != 0)
				ValidatePort(v, paramName);
		}

		/// <summary>
		/// Valid ports run from 1 to 65535 inclusive.
		/// </summary>
		public static void ValidatePort(this int v, string paramName)
		{
			ValidateRange(v, paramName, 1, 65535);
		}

		/// <summary>
		/// Takes every run of digits from the value as a key, so both range ends and single ports
		/// count. "80,443,80" fails on the second "80". Keys are compared as literal text.
		/// </summary>
		internal static void ValidateUniqPort(string v, string paramName)
		{
			ValidateNotBlank(v, paramName);

			var matches = Regex.Matches(v, "[0-9]+");
			var dict = new Dictionary<string, bool>();

			for (var i = 0; i < matches.Count; i++)
			{
				var key = matches[i].Value;
				if (dict.ContainsKey(key))
					throw new HttpInvalidArgumentException(string.Format("Duplicated port number: {0}={1}", paramName, key));
				dict[key] = true;
			}
		}

		/// <summary>
		/// The lowest allowed ID depends on privateVlan. With privateVlan the range is 1 to 4094;
		/// otherwise it is 2 to 4094.
		/// </summary>
		public static void ValidateSingleVLANID(this string v, string paramName, bool privateVlan = false)
		{
			ValidateNotBlank(v, paramName);

			int tmp;
			if (!int.TryParse(v.Trim(), out tmp))
				throw new HttpInvalidArgumentException(string.Format("Invalid VLAN ID format: {0}={1}", paramName, v));

			ValidateRange(tmp, paramName, privateVlan ? 1 : 2, 4094);
		}

		/// <summary>
		/// Accepts one VLAN ID or a comma pair. "100" is checked against 2..4094, "100,200" checks
		/// each side against 1..4094, and "1,2,3" is rejected because it has three parts.
		/// </summary>
		public static void ValidateVLANID(this string v, string paramName)
		{
			ValidateNotBlank(v, paramName);

			var exitsComma = v.Contains(',');
			var vlans = exitsComma ? v.Split(',') : new string[] { v };

			if (vlans.Length > 2)
				throw new HttpInvalidArgumentException(string.Format("Invalid VLAN ID format: {0}={1}", paramName, v));

			foreach (var vlan in vlans)
				ValidateSingleVLANID(vlan, paramName, exitsComma);
		}

		public static void ValidateCidrBlockIPAddress(this string v, string paramName)
		{
			ValidateNotBlank(v, paramName);

			var splitted = v.Split('/');
			if (splitted.Length != 2)
				throw new HttpInvalidCidrBlockIPAddressException(paramName, v);

			try
			{
				splitted[0].ToIPAddress(paramName);
				splitted[1].ToInt32(10);
			}
			catch (Exception)
			{
				throw new HttpInvalidCidrBlockIPAddressException(paramName, v);
			}
		}

		/// <summary>
		/// Expects "start-end" with exactly one hyphen. Any conversion failure on either address
		/// becomes HttpInvalidIPAddressRangeException. The order of the two addresses is not
		/// compared.
		/// </summary>
		public static void ValidateMultiIPAddress(this string v, string paramName)
		{
			ValidateNotBlank(v, paramName);

			var startEndIp = v.Split('-');
			if (startEndIp.Length != 2)
				throw new HttpInvalidIPAddressRangeException(paramName, v);

			try
			{
				startEndIp[0].ToIPAddress(paramName);
				startEndIp[1].ToIPAddress(paramName);
			}
			catch (Exception)
			{
				throw new HttpInvalidIPAddressRangeException(paramName, v);
			}
		}

		public static void ValidateSingleIPAddress(this string v, string paramName)
		{
			v.ToIPAddress(paramName);
		}

		public static void ValidateIPAddressNotNone(this System.Net.IPAddress v, string paramName)
		{
			if (v == null || v.Equals(System.Net.IPAddress.None))
				throw new HttpInvalidSubnetMaskException(paramName, v);
		}
	}
}
