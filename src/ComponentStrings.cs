/// <summary>
/// Holds the plugin's fixed texts as one UTF-8 byte block. Each GetN returns text N, decoding it on
/// first use and returning the cached string afterwards.
/// </summary>
internal sealed class ComponentStrings
{
	/// <summary>
	/// After the static constructor runs, this holds plain UTF-8 bytes. Every GetN reads a fixed
	/// (offset, length) slice of it, so bytes must never be inserted, removed or reordered without
	/// updating every later offset.
	/// </summary>
	internal static byte[] encodedData;
	/// <summary>
	/// One slot per GetN, 157 in all, matching the size set in the static constructor. A null slot
	/// means the text has not been decoded yet.
	/// </summary>
	internal static string[] cache;
	
	/// <summary>
	/// Decodes the slice and stores it in slot index. The length is a count of UTF-8 bytes, not
	/// characters, so a non-ASCII text gives a shorter string than its length. Two threads making
	/// the same first call may both decode; each writes an equal string, so the result does not
	/// change.
	/// </summary>
	private static string Decode(int index, int offset, int length)
	{
		// GetString throws ArgumentOutOfRangeException if offset plus length runs past the array.
		// That is why the last slice, 2070 + 36 = 2106, must not exceed the array length.
		string text = System.Text.Encoding.UTF8.GetString(encodedData, offset, length);
		// The slot is filled even for a zero-length slice. An empty string is not null, so the ??
		// in the getter stops decoding it again.
		cache[index] = text;
		return text;
	}
	
	public static string Get0()
	{
		// Slices sit back to back: each offset equals the previous offset plus the previous
		// length. For example, text 0 covers bytes 0–11, so text 1 starts at 12, and 12 + 58 gives
		// 70 for text 2. A new text must be appended with the next free offset, or a length change
		// must shift every later offset.
		return cache[0] ?? Decode(0, 0, 12);
	}
	
	public static string Get1()
	{
		return cache[1] ?? Decode(1, 12, 58);
	}

	public static string Get2()
	{
		return cache[2] ?? Decode(2, 70, 36);
	}

	public static string Get3()
	{
		return cache[3] ?? Decode(3, 106, 25);
	}

	public static string Get4()
	{
		return cache[4] ?? Decode(4, 131, 20);
	}

	public static string Get5()
	{
		return cache[5] ?? Decode(5, 151, 6);
	}

	public static string Get6()
	{
		return cache[6] ?? Decode(6, 157, 5);
	}

	public static string Get7()
	{
		return cache[7] ?? Decode(7, 162, 7);
	}

	public static string Get8()
	{
		return cache[8] ?? Decode(8, 169, 4);
	}

	public static string Get9()
	{
		return cache[9] ?? Decode(9, 173, 3);
	}

	public static string Get10()
	{
		return cache[10] ?? Decode(10, 176, 4);
	}

	public static string Get11()
	{
		return cache[11] ?? Decode(11, 180, 5);
	}

	public static string Get12()
	{
		return cache[12] ?? Decode(12, 185, 9);
	}

	public static string Get13()
	{
		return cache[13] ?? Decode(13, 194, 4);
	}

	public static string Get14()
	{
		return cache[14] ?? Decode(14, 198, 6);
	}

	public static string Get15()
	{
		return cache[15] ?? Decode(15, 204, 9);
	}

	public static string Get16()
	{
		return cache[16] ?? Decode(16, 213, 9);
	}

	public static string Get17()
	{
		return cache[17] ?? Decode(17, 222, 10);
	}

	public static string Get18()
	{
		return cache[18] ?? Decode(18, 232, 7);
	}

	public static string Get19()
	{
		return cache[19] ?? Decode(19, 239, 8);
	}

	public static string Get20()
	{
		return cache[20] ?? Decode(20, 247, 16);
	}

	public static string Get21()
	{
		return cache[21] ?? Decode(21, 263, 4);
	}

	public static string Get22()
	{
		return cache[22] ?? Decode(22, 267, 4);
	}

	public static string Get23()
	{
		return cache[23] ?? Decode(23, 271, 5);
	}

	public static string Get24()
	{
		// The length is 0, so this always returns an empty string. Its offset equals the next
		// text's offset (276) without overlapping it.
		return cache[24] ?? Decode(24, 276, 0);
	}

	public static string Get25()
	{
		// This shares offset 276 with text 24. That is harmless only because text 24 is zero bytes
		// long.
		return cache[25] ?? Decode(25, 276, 11);
	}

	public static string Get26()
	{
		return cache[26] ?? Decode(26, 287, 3);
	}

	public static string Get27()
	{
		return cache[27] ?? Decode(27, 290, 19);
	}

	public static string Get28()
	{
		return cache[28] ?? Decode(28, 309, 1);
	}

	public static string Get29()
	{
		return cache[29] ?? Decode(29, 310, 19);
	}

	public static string Get30()
	{
		return cache[30] ?? Decode(30, 329, 16);
	}

	public static string Get31()
	{
		return cache[31] ?? Decode(31, 345, 26);
	}

	public static string Get32()
	{
		return cache[32] ?? Decode(32, 371, 13);
	}

	public static string Get33()
	{
		return cache[33] ?? Decode(33, 384, 5);
	}

	public static string Get34()
	{
		return cache[34] ?? Decode(34, 389, 11);
	}

	public static string Get35()
	{
		return cache[35] ?? Decode(35, 400, 2);
	}

	public static string Get36()
	{
		return cache[36] ?? Decode(36, 402, 11);
	}

	public static string Get37()
	{
		return cache[37] ?? Decode(37, 413, 12);
	}

	public static string Get38()
	{
		return cache[38] ?? Decode(38, 425, 1);
	}

	public static string Get39()
	{
		return cache[39] ?? Decode(39, 426, 5);
	}

	public static string Get40()
	{
		return cache[40] ?? Decode(40, 431, 1);
	}

	public static string Get41()
	{
		return cache[41] ?? Decode(41, 432, 4);
	}

	public static string Get42()
	{
		return cache[42] ?? Decode(42, 436, 1);
	}

	public static string Get43()
	{
		return cache[43] ?? Decode(43, 437, 36);
	}

	public static string Get44()
	{
		return cache[44] ?? Decode(44, 473, 18);
	}

	public static string Get45()
	{
		return cache[45] ?? Decode(45, 491, 16);
	}

	public static string Get46()
	{
		return cache[46] ?? Decode(46, 507, 43);
	}

	public static string Get47()
	{
		return cache[47] ?? Decode(47, 550, 7);
	}

	public static string Get48()
	{
		return cache[48] ?? Decode(48, 557, 12);
	}

	public static string Get49()
	{
		return cache[49] ?? Decode(49, 569, 2);
	}

	public static string Get50()
	{
		return cache[50] ?? Decode(50, 571, 12);
	}

	public static string Get51()
	{
		return cache[51] ?? Decode(51, 583, 2);
	}

	public static string Get52()
	{
		return cache[52] ?? Decode(52, 585, 12);
	}

	public static string Get53()
	{
		return cache[53] ?? Decode(53, 597, 9);
	}

	public static string Get54()
	{
		return cache[54] ?? Decode(54, 606, 2);
	}

	public static string Get55()
	{
		return cache[55] ?? Decode(55, 608, 16);
	}

	public static string Get56()
	{
		return cache[56] ?? Decode(56, 624, 8);
	}

	public static string Get57()
	{
		return cache[57] ?? Decode(57, 632, 2);
	}

	public static string Get58()
	{
		return cache[58] ?? Decode(58, 634, 15);
	}

	public static string Get59()
	{
		return cache[59] ?? Decode(59, 649, 13);
	}

	public static string Get60()
	{
		return cache[60] ?? Decode(60, 662, 2);
	}

	public static string Get61()
	{
		return cache[61] ?? Decode(61, 664, 29);
	}

	public static string Get62()
	{
		return cache[62] ?? Decode(62, 693, 13);
	}

	public static string Get63()
	{
		return cache[63] ?? Decode(63, 706, 2);
	}

	public static string Get64()
	{
		return cache[64] ?? Decode(64, 708, 27);
	}

	public static string Get65()
	{
		return cache[65] ?? Decode(65, 735, 14);
	}

	public static string Get66()
	{
		return cache[66] ?? Decode(66, 749, 2);
	}

	public static string Get67()
	{
		return cache[67] ?? Decode(67, 751, 27);
	}

	public static string Get68()
	{
		return cache[68] ?? Decode(68, 778, 14);
	}

	public static string Get69()
	{
		return cache[69] ?? Decode(69, 792, 2);
	}

	public static string Get70()
	{
		return cache[70] ?? Decode(70, 794, 29);
	}

	public static string Get71()
	{
		return cache[71] ?? Decode(71, 823, 26);
	}

	public static string Get72()
	{
		return cache[72] ?? Decode(72, 849, 2);
	}

	public static string Get73()
	{
		return cache[73] ?? Decode(73, 851, 1);
	}

	public static string Get74()
	{
		return cache[74] ?? Decode(74, 852, 14);
	}

	public static string Get75()
	{
		return cache[75] ?? Decode(75, 866, 79);
	}

	public static string Get76()
	{
		return cache[76] ?? Decode(76, 945, 20);
	}

	public static string Get77()
	{
		return cache[77] ?? Decode(77, 965, 13);
	}

	public static string Get78()
	{
		return cache[78] ?? Decode(78, 978, 23);
	}

	public static string Get79()
	{
		return cache[79] ?? Decode(79, 1001, 5);
	}

	public static string Get80()
	{
		return cache[80] ?? Decode(80, 1006, 5);
	}

	public static string Get81()
	{
		return cache[81] ?? Decode(81, 1011, 6);
	}

	public static string Get82()
	{
		return cache[82] ?? Decode(82, 1017, 12);
	}

	public static string Get83()
	{
		return cache[83] ?? Decode(83, 1029, 27);
	}

	public static string Get84()
	{
		return cache[84] ?? Decode(84, 1056, 6);
	}

	public static string Get85()
	{
		return cache[85] ?? Decode(85, 1062, 1);
	}

	public static string Get86()
	{
		return cache[86] ?? Decode(86, 1063, 12);
	}

	public static string Get87()
	{
		return cache[87] ?? Decode(87, 1075, 27);
	}

	public static string Get88()
	{
		return cache[88] ?? Decode(88, 1102, 17);
	}

	public static string Get89()
	{
		return cache[89] ?? Decode(89, 1119, 21);
	}

	public static string Get90()
	{
		return cache[90] ?? Decode(90, 1140, 14);
	}

	public static string Get91()
	{
		return cache[91] ?? Decode(91, 1154, 21);
	}

	public static string Get92()
	{
		return cache[92] ?? Decode(92, 1175, 9);
	}

	public static string Get93()
	{
		return cache[93] ?? Decode(93, 1184, 24);
	}

	public static string Get94()
	{
		return cache[94] ?? Decode(94, 1208, 11);
	}

	public static string Get95()
	{
		return cache[95] ?? Decode(95, 1219, 15);
	}

	public static string Get96()
	{
		return cache[96] ?? Decode(96, 1234, 22);
	}

	public static string Get97()
	{
		return cache[97] ?? Decode(97, 1256, 11);
	}

	public static string Get98()
	{
		return cache[98] ?? Decode(98, 1267, 31);
	}

	public static string Get99()
	{
		return cache[99] ?? Decode(99, 1298, 19);
	}

	public static string Get100()
	{
		return cache[100] ?? Decode(100, 1317, 17);
	}

	public static string Get101()
	{
		return cache[101] ?? Decode(101, 1334, 6);
	}

	public static string Get102()
	{
		return cache[102] ?? Decode(102, 1340, 23);
	}

	public static string Get103()
	{
		return cache[103] ?? Decode(103, 1363, 12);
	}

	public static string Get104()
	{
		return cache[104] ?? Decode(104, 1375, 22);
	}

	public static string Get105()
	{
		return cache[105] ?? Decode(105, 1397, 4);
	}

	public static string Get106()
	{
		return cache[106] ?? Decode(106, 1401, 3);
	}

	public static string Get107()
	{
		return cache[107] ?? Decode(107, 1404, 36);
	}

	public static string Get108()
	{
		return cache[108] ?? Decode(108, 1440, 5);
	}

	public static string Get109()
	{
		return cache[109] ?? Decode(109, 1445, 5);
	}

	public static string Get110()
	{
		return cache[110] ?? Decode(110, 1450, 5);
	}

	public static string Get111()
	{
		return cache[111] ?? Decode(111, 1455, 5);
	}

	public static string Get112()
	{
		return cache[112] ?? Decode(112, 1460, 5);
	}

	public static string Get113()
	{
		return cache[113] ?? Decode(113, 1465, 5);
	}

	public static string Get114()
	{
		return cache[114] ?? Decode(114, 1470, 5);
	}

	public static string Get115()
	{
		return cache[115] ?? Decode(115, 1475, 5);
	}

	public static string Get116()
	{
		return cache[116] ?? Decode(116, 1480, 8);
	}

	public static string Get117()
	{
		return cache[117] ?? Decode(117, 1488, 12);
	}

	public static string Get118()
	{
		return cache[118] ?? Decode(118, 1500, 17);
	}

	public static string Get119()
	{
		return cache[119] ?? Decode(119, 1517, 17);
	}

	public static string Get120()
	{
		return cache[120] ?? Decode(120, 1534, 12);
	}

	public static string Get121()
	{
		return cache[121] ?? Decode(121, 1546, 17);
	}

	public static string Get122()
	{
		return cache[122] ?? Decode(122, 1563, 17);
	}

	public static string Get123()
	{
		return cache[123] ?? Decode(123, 1580, 17);
	}

	public static string Get124()
	{
		return cache[124] ?? Decode(124, 1597, 20);
	}

	public static string Get125()
	{
		return cache[125] ?? Decode(125, 1617, 14);
	}

	public static string Get126()
	{
		return cache[126] ?? Decode(126, 1631, 18);
	}

	public static string Get127()
	{
		return cache[127] ?? Decode(127, 1649, 19);
	}

	public static string Get128()
	{
		return cache[128] ?? Decode(128, 1668, 9);
	}

	public static string Get129()
	{
		return cache[129] ?? Decode(129, 1677, 16);
	}

	public static string Get130()
	{
		return cache[130] ?? Decode(130, 1693, 31);
	}

	public static string Get131()
	{
		return cache[131] ?? Decode(131, 1724, 22);
	}

	public static string Get132()
	{
		return cache[132] ?? Decode(132, 1746, 12);
	}

	public static string Get133()
	{
		return cache[133] ?? Decode(133, 1758, 2);
	}

	public static string Get134()
	{
		return cache[134] ?? Decode(134, 1760, 21);
	}

	public static string Get135()
	{
		return cache[135] ?? Decode(135, 1781, 6);
	}

	public static string Get136()
	{
		return cache[136] ?? Decode(136, 1787, 1);
	}

	public static string Get137()
	{
		return cache[137] ?? Decode(137, 1788, 36);
	}

	public static string Get138()
	{
		return cache[138] ?? Decode(138, 1824, 3);
	}

	public static string Get139()
	{
		return cache[139] ?? Decode(139, 1827, 24);
	}

	public static string Get140()
	{
		return cache[140] ?? Decode(140, 1851, 7);
	}

	public static string Get141()
	{
		return cache[141] ?? Decode(141, 1858, 3);
	}

	public static string Get142()
	{
		return cache[142] ?? Decode(142, 1861, 20);
	}

	public static string Get143()
	{
		return cache[143] ?? Decode(143, 1881, 13);
	}

	public static string Get144()
	{
		return cache[144] ?? Decode(144, 1894, 2);
	}

	public static string Get145()
	{
		return cache[145] ?? Decode(145, 1896, 14);
	}

	public static string Get146()
	{
		return cache[146] ?? Decode(146, 1910, 14);
	}

	public static string Get147()
	{
		return cache[147] ?? Decode(147, 1924, 13);
	}

	public static string Get148()
	{
		return cache[148] ?? Decode(148, 1937, 18);
	}

	public static string Get149()
	{
		return cache[149] ?? Decode(149, 1955, 18);
	}

	public static string Get150()
	{
		return cache[150] ?? Decode(150, 1973, 18);
	}

	public static string Get151()
	{
		return cache[151] ?? Decode(151, 1991, 24);
	}

	public static string Get152()
	{
		return cache[152] ?? Decode(152, 2015, 19);
	}

	public static string Get153()
	{
		return cache[153] ?? Decode(153, 2034, 21);
	}

	public static string Get154()
	{
		return cache[154] ?? Decode(154, 2055, 7);
	}

	public static string Get155()
	{
		return cache[155] ?? Decode(155, 2062, 8);
	}

	public static string Get156()
	{
		return cache[156] ?? Decode(156, 2070, 36);
	}

	/// <summary>
	/// The runtime runs this once, before any static member is first used. So the array is fully
	/// unmasked before any GetN can call Decode.
	/// </summary>
	static ComponentStrings()
	{
		// The size must be one more than the highest GetN index (156). A larger index would throw
		// IndexOutOfRangeException.
		cache = new string[157];
		encodedData = new byte[] { 248, 234, 236, 192, 199, 236, 205, 221, 214, 214, 210, 196, 244, 194, 197, 201, 154, 207, 209, 212, 219, 159, 223, 220, 194, 199, 197, 195, 223, 217, 211, 149, 229, 237, 168, 249, 225, 230, 226, 249, 162, 224, 236, 238, 243, 227, 247, 165, 237, 242, 236, 241, 190, 205, 249, 252, 254, 192, 245, 255, 229, 242, 180, 214, 139, 134, 141, 155, 143, 156, 143, 136, 218, 209, 130, 209, 208, 215, 201, 211, 202, 194, 203, 212, 202, 206, 158, 206, 223, 202, 195, 146, 198, 218, 192, 147, 251, 169, 241, 253, 253, 251, 174, 171, 247, 240, 148, 169, 169, 170, 165, 182, 250, 151, 189, 188, 254, 159, 252, 188, 160, 176, 184, 165, 191, 180, 181, 251, 73, 68, 69, 74, 65, 65, 88, 76, 65, 87, 96, 64, 84, 68, 76, 81, 83, 88, 89, 23, 93, 80, 81, 94, 83, 94, 85, 67, 87, 84, 91, 89, 101, 121, 107, 102, 96, 97, 105, 110, 118, 96, 114, 110, 118, 97, 116, 118, 114, 116, 116, 124, 114, 126, 111, 120, 96, 126, 113, 118, 120, 126, 96, 96, 14, 14, 5, 12, 29, 7, 1, 8, 22, 11, 15, 5, 9, 23, 1, 11, 14, 9, 25, 26, 21, 13, 25, 28, 30, 0, 21, 31, 5, 18, 6, 16, 57, 36, 36, 60, 58, 38, 35, 35, 49, 51, 33, 53, 47, 38, 40, 49, 63, 54, 40, 54, 44, 62, 48, 41, 55, 62, 32, 62, 36, 54, 56, 10, 217, 206, 220, 221, 199, 193, 203, 79, 34, 55, 128, 129, 68, 39, 48, 254, 149, 144, 133, 228, 246, 247, 134, 208, 223, 137, 195, 194, 152, 209, 210, 149, 246, 171, 236, 237, 161, 194, 193, 162, 251, 250, 249, 248, 166, 207, 204, 191, 247, 246, 162, 234, 237, 178, 248, 249, 178, 222, 221, 177, 239, 238, 237, 236, 202, 163, 160, 211, 131, 130, 214, 158, 145, 179, 143, 136, 136, 147, 167, 137, 149, 142, 156, 173, 145, 178, 153, 142, 154, 176, 159, 159, 128, 146, 134, 129, 234, 187, 167, 160, 160, 187, 175, 161, 173, 182, 164, 225, 178, 168, 228, 168, 191, 168, 176, 139, 159, 155, 181, 180, 242, 144, 177, 161, 162, 162, 166, 176, 126, 68, 71, 69, 93, 127, 67, 68, 76, 87, 0, 98, 74, 72, 81, 65, 106, 120, 104, 86, 87, 81, 72, 29, 81, 95, 95, 68, 82, 116, 65, 70, 126, 100, 101, 41, 77, 96, 96, 98, 112, 64, 80, 109, 103, 105, 97, 85, 87, 126, 107, 113, 83, 39, 127, 36, 37, 43, 38, 39, 46, 58, 35, 35, 82, 89, 69, 93, 15, 10, 14, 64, 0, 81, 6, 0, 75, 94, 92, 84, 30, 30, 72, 72, 29, 71, 25, 72, 23, 61, 31, 81, 21, 22, 25, 16, 56, 42, 104, 47, 33, 58, 34, 41, 108, 109, 110, 2, 39, 55, 48, 48, 40, 62, 10, 60, 63, 51, 15, 56, 60, 32, 53, 18, 55, 39, 32, 32, 216, 206, 136, 217, 193, 198, 194, 217, 130, 192, 204, 206, 211, 195, 215, 133, 220, 201, 215, 212, 158, 237, 217, 220, 222, 224, 213, 223, 197, 210, 148, 198, 239, 229, 251, 230, 252, 252, 207, 236, 242, 247, 245, 243, 227, 196, 229, 232, 255, 233, 249, 185, 206, 243, 253, 243, 247, 208, 192, 210, 250, 254, 228, 229, 131, 133, 143, 201, 172, 128, 148, 174, 160, 160, 140, 136, 150, 151, 141, 139, 157, 219, 154, 150, 134, 188, 144, 148, 130, 211, 158, 148, 151, 133, 183, 187, 137, 167, 161, 185, 238, 191, 163, 164, 172, 183, 179, 225, 168, 162, 165, 183, 153, 183, 177, 169, 254, 185, 189, 175, 145, 149, 147, 189, 191, 167, 244, 165, 69, 66, 70, 93, 93, 15, 74, 76, 80, 112, 80, 64, 82, 78, 69, 73, 26, 122, 84, 73, 86, 94, 111, 124, 97, 67, 81, 69, 95, 86, 88, 21, 76, 98, 100, 125, 107, 125, 44, 76, 110, 115, 104, 96, 38, 92, 52, 43, 40, 46, 53, 40, 67, 76, 108, 124, 102, 122, 113, 125, 54, 83, 113, 121, 30, 10, 59, 45, 61, 31, 13, 25, 11, 2, 12, 65, 32, 14, 8, 17, 31, 9, 88, 61, 27, 19, 8, 28, 82, 40, 65, 92, 67, 71, 41, 33, 47, 38, 56, 38, 60, 46, 32, 109, 3, 47, 48, 41, 39, 19, 5, 17, 63, 54, 40, 54, 44, 62, 48, 125, 20, 58, 60, 37, 51, 37, 116, 20, 198, 219, 192, 200, 142, 244, 156, 128, 147, 254, 244, 196, 203, 215, 203, 215, 219, 215, 152, 253, 219, 211, 200, 220, 230, 247, 228, 212, 219, 199, 219, 199, 235, 231, 168, 207, 231, 227, 248, 232, 240, 163, 196, 228, 234, 243, 229, 165, 193, 170, 181, 168, 174, 175, 193, 222, 243, 227, 228, 228, 228, 242, 180, 246, 139, 134, 141, 155, 143, 207, 143, 130, 140, 151, 137, 143, 137, 146, 151, 137, 131, 180, 150, 182, 170, 138, 142, 147, 210, 144, 145, 156, 147, 133, 149, 213, 165, 165, 134, 166, 238, 172, 173, 160, 167, 177, 161, 233, 181, 238, 228, 166, 181, 181, 182, 188, 189, 171, 185, 185, 242, 217, 240, 146, 185, 185, 186, 176, 73, 95, 8, 74, 79, 66, 73, 95, 67, 11, 83, 8, 6, 70, 74, 65, 26, 73, 81, 94, 86, 75, 28, 94, 94, 90, 83, 90, 22, 84, 91, 88, 122, 100, 102, 108, 96, 123, 44, 121, 109, 35, 99, 110, 104, 105, 97, 102, 110, 88, 119, 119, 112, 122, 127, 105, 50, 103, 127, 49, 117, 118, 121, 112, 24, 10, 64, 26, 71, 60, 9, 1, 7, 0, 20, 65, 5, 6, 9, 0, 8, 26, 43, 28, 18, 26, 31, 9, 82, 33, 21, 16, 26, 36, 17, 27, 57, 46, 104, 10, 47, 34, 41, 63, 35, 73, 6, 22, 124, 103, 78, 22, 20, 97, 120, 83, 11, 12, 30, 103, 114, 23, 53, 33, 34, 63, 116, 38, 207, 197, 219, 198, 220, 252, 201, 193, 199, 192, 212, 129, 194, 194, 212, 209, 210, 155, 203, 220, 208, 204, 211, 207, 146, 195, 194, 222, 208, 222, 216, 208, 236, 251, 251, 169, 163, 175, 244, 206, 237, 239, 239, 243, 166, 244, 225, 235, 233, 244, 234, 202, 251, 243, 249, 254, 230, 179, 243, 254, 250, 248, 230, 181, 153, 142, 134, 154, 129, 157, 204, 157, 144, 140, 134, 136, 138, 130, 160, 128, 153, 146, 149, 152, 138, 150, 147, 147, 210, 149, 153, 157, 130, 146, 134, 166, 175, 191, 232, 173, 171, 172, 165, 160, 163, 183, 169, 174, 168, 231, 162, 172, 182, 175, 189, 171, 141, 175, 189, 169, 187, 178, 188, 241, 176, 190, 184, 161, 79, 89, 123, 72, 94, 91, 69, 76, 78, 3, 70, 72, 74, 83, 65, 87, 26, 84, 86, 22, 81, 89, 90, 112, 83, 84, 94, 88, 66, 66, 80, 80, 89, 123, 105, 125, 103, 110, 96, 45, 100, 106, 108, 117, 99, 117, 36, 104, 123, 124, 118, 112, 106, 106, 120, 120, 95, 114, 119, 127, 127, 99, 97, 113, 15, 81, 72, 61, 11, 2, 28, 2, 16, 2, 12, 65, 0, 14, 8, 17, 31, 9, 44, 28, 19, 15, 19, 15, 19, 31, 80, 23, 31, 27, 0, 16, 56, 107, 39, 39, 97, 32, 42, 43, 18, 38, 50, 50, 47, 52, 48, 32, 52, 56, 33, 10, 59, 43, 124, 41, 55, 62, 32, 62, 36, 54, 56, 117, 204, 194, 196, 221, 203, 221, 140, 221, 199, 209, 211, 200, 213, 211, 193, 203, 217, 194, 240, 214, 210, 218, 156, 219, 219, 223, 220, 216, 216, 208, 148, 211, 227, 231, 252, 236, 252, 201, 229, 225, 238, 163, 232, 238, 234, 226, 247, 165, 245, 245, 183, 246, 248, 249, 209, 248, 230, 251, 255, 245, 197, 242, 224, 181, 130, 132, 132, 140, 206, 137, 133, 129, 142, 138, 142, 134, 198, 138, 129, 145, 146, 148, 156, 186, 145, 147, 147, 143, 210, 131, 159, 152, 152, 131, 135, 182, 184, 164, 184, 233, 186, 160, 236, 174, 173, 175, 175, 179, 163, 163, 228, 181, 181, 178, 182, 173, 173, 145, 185, 188, 160, 149, 177, 163, 229, 238, 237, 237, 31, 19, 17, 26, 3, 74, 25, 76, 67, 14, 20, 18, 64, 19, 9, 28, 91, 13, 91, 20, 95, 9, 12, 11, 0, 5, 83, 87, 0, 84, 86, 86, 81, 58, 112, 56, 83, 84, 62, 117, 48, 94, 91, 50, 126, 52, 89, 94, 46, 99, 44, 68, 69, 42, 100, 40, 79, 72, 38, 105, 32, 74, 79, 34, 18, 92, 53, 50, 86, 23, 84, 48, 38, 10, 19, 0, 4, 11, 1, 1, 44, 26, 20, 16, 26, 95, 21, 19, 82, 75, 95, 73, 32, 22, 24, 28, 46, 107, 33, 39, 110, 125, 99, 33, 35, 48, 52, 97, 117, 17, 37, 41, 51, 63, 120, 48, 48, 127, 110, 114, 62, 50, 35, 37, 118, 99, 2, 52, 198, 194, 204, 137, 199, 193, 140, 159, 141, 155, 246, 192, 202, 206, 192, 133, 211, 213, 152, 136, 145, 211, 221, 206, 198, 147, 130, 231, 215, 219, 221, 209, 170, 226, 230, 169, 191, 160, 224, 236, 241, 247, 160, 180, 208, 230, 232, 236, 254, 187, 241, 247, 190, 174, 179, 241, 243, 224, 228, 177, 174, 199, 241, 231, 153, 130, 155, 157, 206, 166, 130, 137, 135, 133, 137, 143, 143, 147, 129, 137, 131, 189, 145, 149, 146, 223, 154, 143, 157, 158, 208, 157, 147, 145, 128, 179, 171, 185, 173, 186, 186, 239, 170, 191, 173, 174, 224, 160, 180, 168, 177, 171, 190, 181, 189, 184, 172, 186, 175, 169, 141, 181, 162, 190, 187, 136, 181, 167, 69, 94, 70, 77, 31, 29, 27, 3, 18, 13, 16, 15, 23, 100, 69, 85, 78, 78, 74, 92, 113, 79, 89, 83, 102, 65, 81, 82, 93, 116, 85, 69, 126, 126, 122, 108, 46, 123, 126, 108, 97, 104, 105, 111, 97, 39, 98, 119, 117, 118, 56, 86, 110, 122, 114, 73, 96, 114, 115, 122, 89, 103, 113, 123, 62, 25, 9, 10, 5, 79, 28, 12, 15, 6, 18, 0, 70, 23, 8, 4, 20, 30, 44, 11, 31, 28, 23, 93, 49, 18, 29, 20, 4, 22, 32, 54, 30, 57, 41, 42, 37, 111, 47, 44, 47, 38, 50, 32, 102, 42, 43, 51, 63, 54, 61, 55, 42, 25, 51, 49, 62, 60, 39, 23, 16, 56, 56, 57, 197, 220, 136, 221, 220, 206, 207, 198, 203, 205, 199, 129, 209, 206, 208, 205, 154, 205, 209, 220, 201, 207, 211, 207, 198, 147, 211, 208, 219, 210, 198, 212, 201, 234, 248, 202, 239, 255, 248, 248, 240, 230, 160, 229, 231, 243, 229, 165, 249, 244, 246, 237, 247, 241, 243, 232, 225, 255, 233, 210, 249, 249, 250, 240, 137, 159, 171, 134, 128, 172, 131, 131, 140, 134, 131, 149, 198, 147, 139, 197, 181, 139, 157, 151, 170, 141, 157, 158, 153, 167, 130, 144, 149, 156, 145, 135, 234, 155, 164, 168, 160, 170, 152, 157, 150, 177, 161, 162, 173, 174, 170, 162, 250, 171, 180, 184, 176, 186, 136, 175, 179, 176, 187, 184, 184, 176, 244, 133, 70, 74, 70, 76, 109, 64, 66, 67, 71, 64, 84, 68, 66, 7, 80, 74, 26, 114, 86, 79, 95, 83, 85, 89, 18, 122, 96, 17, 87, 83, 80, 71, 111, 120, 123, 64, 96, 121, 109, 97, 107, 103, 32, 72, 86, 39, 69, 97, 126, 105, 125, 106, 109, 91, 117, 110, 113, 124, 126, 127, 115, 116, 96, 112, 14, 75, 14, 27, 1, 2, 76, 34, 50, 38, 46, 53, 52, 38, 39, 46, 90, 46, 60, 41, 94, 60, 51, 51, 60, 54, 51, 37, 63, 56, 58, 33, 34, 46, 104, 0, 30, 111, 35, 43, 98, 12, 48, 36, 40, 19, 54, 36, 57, 48, 12, 49, 59, 127, 12, 50, 32, 39, 112, 62, 48, 119, 27, 37, 207, 197, 252, 219, 207, 204, 199, 249, 208, 194, 195, 202, 195, 213, 240, 215, 219, 216, 211, 208, 208, 216, 139, 143, 208, 138, 210, 215, 213, 211, 153, 130, 185, 189, 237, 164, 186, 188, 234, 187, 175, 187, 185, 227, 229, 170, 183, 180, 169, 169, 175, 170, 175, 174, 164, 173, 162, 246 };

		// The unmasking runs exactly once, on the shared array and in place. Running it a second
		// time would mask the bytes again, not restore them.
		for (int index = 0; index < encodedData.Length; index++)
		{
			// The mask depends on each byte's absolute position in the whole array, not its
			// position within a text. Moving a byte therefore changes how it decodes. The cast
			// keeps only the low 8 bits, so the key repeats every 256 positions. For example, at
			// position 300 the low byte is 44, and 44 ^ 170 = 134.
			encodedData[index] = (byte)(encodedData[index] ^ index ^ 170);
		}
	}
}
