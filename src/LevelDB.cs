/*
 * Converts a total experience count into a level from 1 to 999 by comparing it against hard-coded
 * cumulative thresholds. GetLevelByExp first compares the value with nine band thresholds to pick
 * one of ten private helpers, and that helper walks an if/else-if chain of half-open ranges
 * [start, next start) until one matches and returns its level. Each band threshold equals the
 * first experience value of some level (202300 starts level 101, 1493700 starts level 202, and so
 * on up to 15880450 for level 902), and each helper's first and last ranges meet those thresholds.
 * The component keeps no fields and no Unity callbacks, so a result depends only on the argument
 * and calls may come in any order.
 */
using UnityEngine;

/// <summary>
/// A MonoBehaviour with no fields and no Unity message methods, so it serves purely as a lookup
/// table attached to a GameObject. Its single public member is an instance method, so a caller
/// needs a reference to a LevelDB component rather than calling it statically. The ten helpers are
/// private and are called only from GetLevelByExp, which has already narrowed the value to the
/// slice each helper expects.
/// </summary>
public class LevelDB : MonoBehaviour {
	/// <summary>
	/// Returns the level whose experience range contains exp in two steps: this chain compares exp
	/// with nine cumulative thresholds to choose a helper, then the chosen helper scans its own
	/// ranges. The tests use strict less-than, so a value exactly on a threshold goes to the higher
	/// helper. For example, 202299 goes to GetLevelByExp_202300 and yields 100, while 202300 goes
	/// to GetLevelByExp_1493700 and yields 101. Each helper's name is the exclusive upper bound of
	/// the slice it handles, except GetLevelByExp_MAX, which takes everything from 15880450 upward.
	/// </summary>
	public int GetLevelByExp(int exp) {
		if (exp < 202300) {
			// Below 202300 the value lies in levels 1 to 100. Example: exp = 5000 reaches this
			// helper, which matches 4950 <= 5000 < 5460 and returns 26.
			return GetLevelByExp_202300(exp);
		} else if (exp < 1493700) {
			// Covers 202300 <= exp < 1493700, which is levels 101 to 201. This slice therefore
			// holds 101 levels rather than 100, because the next slice begins at level 202.
			// Example: exp = 1,000,000 matches 985072 <= exp < 1001525 and returns 175.
			return GetLevelByExp_1493700(exp);
		} else if (exp < 3518950) {
			// Levels 202 to 301. Example: exp = 2,000,000 falls in 1999075 <= exp < 2019303 and
			// gives 227.
			return GetLevelByExp_3518950(exp);
		} else if (exp < 5554200) {
			// Levels 302 to 401. Example: exp = 4,000,000 matches 3986172 <= exp < 4006498 and
			// returns 325.
			return GetLevelByExp_5554200(exp);
		} else if (exp < 7599450) {
			// Levels 402 to 501. Example: exp = 6,000,000 matches 5982873 <= exp < 6003297 and
			// returns 423.
			return GetLevelByExp_7599450(exp);
		} else if (exp < 9654700) {
			// Levels 502 to 601. Example: exp = 8,000,000 matches 7989178 <= exp < 8009700 and
			// returns 521.
			return GetLevelByExp_9654700(exp);
		} else if (exp < 11719950) {
			// Levels 602 to 701. Example: exp = 10,000,000 matches 9984468 <= exp < 10005087 and
			// returns 618.
			return GetLevelByExp_11719950(exp);
		} else if (exp < 13795200) {
			// Levels 702 to 801. Example: exp = 12,000,000 matches 11989167 <= exp < 12009883 and
			// returns 715.
			return GetLevelByExp_13795200(exp);
		} else if (exp < 15880450) {
			// Levels 802 to 901. Example: exp = 14,000,000 matches 13982463 <= exp < 14003275 and
			// returns 811.
			return GetLevelByExp_15880450(exp);
		} else {
			// Everything from 15880450 up to int.MaxValue lands here. The helper covers levels 902
			// to 998 with bounded ranges and returns 999 for any exp of 17912697 or more, so no
			// return value in this class exceeds 999. Example: exp = 16,000,000 yields 907, and
			// exp = 20,000,000 yields 999.
			return GetLevelByExp_MAX(exp);
		}
	}

	/// <summary>
	/// Maps exp values of 15880450 and above to levels 902 to 999. Each bounded range is half-open
	/// [start, next start), and here the width of level L's range is 20001 + L points, so level 902
	/// spans 20903 and level 998 spans 20999. Summing those widths over levels 902 to 998 gives 97
	/// * 20001 + 92150 = 2032247. Adding that to 15880450 gives 17912697, the point where the
	/// open-ended level 999 begins.
	/// </summary>
	private int GetLevelByExp_MAX(int exp) {
		// Each later lower bound repeats the previous branch's upper bound, so once an earlier
		// test has failed, exp is already at least the next lower bound and only the upper test
		// decides. Only this first lower bound can reject a value on its own. The chain is a
		// linear scan, so a value near the top passes close to a hundred comparisons before it
		// matches.
		if (exp >= 15880450 && exp < 15901353) {
			// Level 902 runs from 15880450 to 15901352 inclusive, 20903 points, which is 20001 +
			// 902.
			return 902;
		} else if (exp >= 15901353 && exp < 15922257) {
			return 903;
		} else if (exp >= 15922257 && exp < 15943162) {
			return 904;
		} else if (exp >= 15943162 && exp < 15964068) {
			return 905;
		} else if (exp >= 15964068 && exp < 15984975) {
			return 906;
		} else if (exp >= 15984975 && exp < 16005883) {
			// exp = 16,000,000 stops here, since 15984975 <= 16,000,000 < 16005883.
			return 907;
		} else if (exp >= 16005883 && exp < 16026792) {
			return 908;
		} else if (exp >= 16026792 && exp < 16047702) {
			return 909;
		} else if (exp >= 16047702 && exp < 16068613) {
			return 910;
		} else if (exp >= 16068613 && exp < 16089525) {
			return 911;
		} else if (exp >= 16089525 && exp < 16110438) {
			return 912;
		} else if (exp >= 16110438 && exp < 16131352) {
			return 913;
		} else if (exp >= 16131352 && exp < 16152267) {
			return 914;
		} else if (exp >= 16152267 && exp < 16173183) {
			return 915;
		} else if (exp >= 16173183 && exp < 16194100) {
			return 916;
		} else if (exp >= 16194100 && exp < 16215018) {
			return 917;
		} else if (exp >= 16215018 && exp < 16235937) {
			return 918;
		} else if (exp >= 16235937 && exp < 16256857) {
			return 919;
		} else if (exp >= 16256857 && exp < 16277778) {
			// Level 920 spans 16277778 - 16256857 = 20921 points, matching 20001 + 920. Each
			// range's start is the previous start plus that width.
			return 920;
		} else if (exp >= 16277778 && exp < 16298700) {
			return 921;
		} else if (exp >= 16298700 && exp < 16319623) {
			return 922;
		} else if (exp >= 16319623 && exp < 16340547) {
			return 923;
		} else if (exp >= 16340547 && exp < 16361472) {
			return 924;
		} else if (exp >= 16361472 && exp < 16382398) {
			return 925;
		} else if (exp >= 16382398 && exp < 16403325) {
			return 926;
		} else if (exp >= 16403325 && exp < 16424253) {
			return 927;
		} else if (exp >= 16424253 && exp < 16445182) {
			return 928;
		} else if (exp >= 16445182 && exp < 16466112) {
			return 929;
		} else if (exp >= 16466112 && exp < 16487043) {
			return 930;
		} else if (exp >= 16487043 && exp < 16507975) {
			return 931;
		} else if (exp >= 16507975 && exp < 16528908) {
			return 932;
		} else if (exp >= 16528908 && exp < 16549842) {
			return 933;
		} else if (exp >= 16549842 && exp < 16570777) {
			return 934;
		} else if (exp >= 16570777 && exp < 16591713) {
			return 935;
		} else if (exp >= 16591713 && exp < 16612650) {
			return 936;
		} else if (exp >= 16612650 && exp < 16633588) {
			return 937;
		} else if (exp >= 16633588 && exp < 16654527) {
			return 938;
		} else if (exp >= 16654527 && exp < 16675467) {
			return 939;
		} else if (exp >= 16675467 && exp < 16696408) {
			return 940;
		} else if (exp >= 16696408 && exp < 16717350) {
			return 941;
		} else if (exp >= 16717350 && exp < 16738293) {
			return 942;
		} else if (exp >= 16738293 && exp < 16759237) {
			return 943;
		} else if (exp >= 16759237 && exp < 16780182) {
			return 944;
		} else if (exp >= 16780182 && exp < 16801128) {
			return 945;
		} else if (exp >= 16801128 && exp < 16822075) {
			return 946;
		} else if (exp >= 16822075 && exp < 16843023) {
			return 947;
		} else if (exp >= 16843023 && exp < 16863972) {
			return 948;
		} else if (exp >= 16863972 && exp < 16884922) {
			return 949;
		} else if (exp >= 16884922 && exp < 16905873) {
			// Level 950: 16884922 + 20951 = 16905873, where level 951 begins; the width 20951 is
			// 20001 + 950.
			return 950;
		} else if (exp >= 16905873 && exp < 16926825) {
			return 951;
		} else if (exp >= 16926825 && exp < 16947778) {
			return 952;
		} else if (exp >= 16947778 && exp < 16968732) {
			return 953;
		} else if (exp >= 16968732 && exp < 16989687) {
			return 954;
		} else if (exp >= 16989687 && exp < 17010643) {
			return 955;
		} else if (exp >= 17010643 && exp < 17031600) {
			return 956;
		} else if (exp >= 17031600 && exp < 17052558) {
			return 957;
		} else if (exp >= 17052558 && exp < 17073517) {
			return 958;
		} else if (exp >= 17073517 && exp < 17094477) {
			return 959;
		} else if (exp >= 17094477 && exp < 17115438) {
			return 960;
		} else if (exp >= 17115438 && exp < 17136400) {
			return 961;
		} else if (exp >= 17136400 && exp < 17157363) {
			return 962;
		} else if (exp >= 17157363 && exp < 17178327) {
			return 963;
		} else if (exp >= 17178327 && exp < 17199292) {
			return 964;
		} else if (exp >= 17199292 && exp < 17220258) {
			return 965;
		} else if (exp >= 17220258 && exp < 17241225) {
			return 966;
		} else if (exp >= 17241225 && exp < 17262193) {
			return 967;
		} else if (exp >= 17262193 && exp < 17283162) {
			return 968;
		} else if (exp >= 17283162 && exp < 17304132) {
			return 969;
		} else if (exp >= 17304132 && exp < 17325103) {
			return 970;
		} else if (exp >= 17325103 && exp < 17346075) {
			return 971;
		} else if (exp >= 17346075 && exp < 17367048) {
			return 972;
		} else if (exp >= 17367048 && exp < 17388022) {
			return 973;
		} else if (exp >= 17388022 && exp < 17408997) {
			return 974;
		} else if (exp >= 17408997 && exp < 17429973) {
			return 975;
		} else if (exp >= 17429973 && exp < 17450950) {
			return 976;
		} else if (exp >= 17450950 && exp < 17471928) {
			return 977;
		} else if (exp >= 17471928 && exp < 17492907) {
			return 978;
		} else if (exp >= 17492907 && exp < 17513887) {
			return 979;
		} else if (exp >= 17513887 && exp < 17534868) {
			// Level 980 spans 17534868 - 17513887 = 20981 points, one more than level 979's 20980.
			return 980;
		} else if (exp >= 17534868 && exp < 17555850) {
			return 981;
		} else if (exp >= 17555850 && exp < 17576833) {
			return 982;
		} else if (exp >= 17576833 && exp < 17597817) {
			return 983;
		} else if (exp >= 17597817 && exp < 17618802) {
			return 984;
		} else if (exp >= 17618802 && exp < 17639788) {
			return 985;
		} else if (exp >= 17639788 && exp < 17660775) {
			return 986;
		} else if (exp >= 17660775 && exp < 17681763) {
			return 987;
		} else if (exp >= 17681763 && exp < 17702752) {
			return 988;
		} else if (exp >= 17702752 && exp < 17723742) {
			return 989;
		} else if (exp >= 17723742 && exp < 17744733) {
			return 990;
		} else if (exp >= 17744733 && exp < 17765725) {
			return 991;
		} else if (exp >= 17765725 && exp < 17786718) {
			return 992;
		} else if (exp >= 17786718 && exp < 17807712) {
			return 993;
		} else if (exp >= 17807712 && exp < 17828707) {
			return 994;
		} else if (exp >= 17828707 && exp < 17849703) {
			return 995;
		} else if (exp >= 17849703 && exp < 17870700) {
			return 996;
		} else if (exp >= 17870700 && exp < 17891698) {
			return 997;
		} else if (exp >= 17891698 && exp < 17912697) {
			// Level 998 is the last bounded range: 17891698 + 20999 = 17912697, the start of the
			// open-ended level.
			return 998;
		} else if (exp >= 17912697) {
			// From 17912697 upward there is no upper bound, so every larger exp, including
			// int.MaxValue, maps to the cap of 999.
			return 999;
		} else {
			// Reached only when exp is below 15880450, because any value at or above it matches
			// one of the branches above. GetLevelByExp calls this helper only with exp >=
			// 15880450, so this line is not reached through it.
			return 999;
		}
	}

	/// <summary>
	/// Covers 13795200 &lt;= exp &lt; 15880450, levels 802 to 901. Widths follow 20001 + L, from
	/// 20803 for level 802 to 20902 for level 901. They add up to 100 * 20001 + (802 + 901) * 50 =
	/// 2085250, which is exactly 15880450 - 13795200, so the ranges fill the slice that
	/// GetLevelByExp sends here.
	/// </summary>
	private int GetLevelByExp_15880450(int exp) {
		// The lower bound 13795200 equals GetLevelByExp's previous threshold, so for values routed
		// here this first test reduces to exp < 13816003. Later lower bounds repeat the prior
		// upper bound and likewise never reject a value that reaches them.
		if (exp >= 13795200 && exp < 13816003) {
			// Level 802 spans 20803 points, from 13795200 to 13816002.
			return 802;
		} else if (exp >= 13816003 && exp < 13836807) {
			return 803;
		} else if (exp >= 13836807 && exp < 13857612) {
			return 804;
		} else if (exp >= 13857612 && exp < 13878418) {
			return 805;
		} else if (exp >= 13878418 && exp < 13899225) {
			return 806;
		} else if (exp >= 13899225 && exp < 13920033) {
			return 807;
		} else if (exp >= 13920033 && exp < 13940842) {
			return 808;
		} else if (exp >= 13940842 && exp < 13961652) {
			return 809;
		} else if (exp >= 13961652 && exp < 13982463) {
			return 810;
		} else if (exp >= 13982463 && exp < 14003275) {
			// exp = 14,000,000 satisfies 13982463 <= exp < 14003275 and returns 811. The width is
			// 14003275 - 13982463 = 20812, which is 20001 + 811.
			return 811;
		} else if (exp >= 14003275 && exp < 14024088) {
			return 812;
		} else if (exp >= 14024088 && exp < 14044902) {
			return 813;
		} else if (exp >= 14044902 && exp < 14065717) {
			return 814;
		} else if (exp >= 14065717 && exp < 14086533) {
			return 815;
		} else if (exp >= 14086533 && exp < 14107350) {
			return 816;
		} else if (exp >= 14107350 && exp < 14128168) {
			return 817;
		} else if (exp >= 14128168 && exp < 14148987) {
			return 818;
		} else if (exp >= 14148987 && exp < 14169807) {
			return 819;
		} else if (exp >= 14169807 && exp < 14190628) {
			return 820;
		} else if (exp >= 14190628 && exp < 14211450) {
			return 821;
		} else if (exp >= 14211450 && exp < 14232273) {
			return 822;
		} else if (exp >= 14232273 && exp < 14253097) {
			return 823;
		} else if (exp >= 14253097 && exp < 14273922) {
			return 824;
		} else if (exp >= 14273922 && exp < 14294748) {
			return 825;
		} else if (exp >= 14294748 && exp < 14315575) {
			return 826;
		} else if (exp >= 14315575 && exp < 14336403) {
			return 827;
		} else if (exp >= 14336403 && exp < 14357232) {
			return 828;
		} else if (exp >= 14357232 && exp < 14378062) {
			return 829;
		} else if (exp >= 14378062 && exp < 14398893) {
			return 830;
		} else if (exp >= 14398893 && exp < 14419725) {
			return 831;
		} else if (exp >= 14419725 && exp < 14440558) {
			return 832;
		} else if (exp >= 14440558 && exp < 14461392) {
			return 833;
		} else if (exp >= 14461392 && exp < 14482227) {
			return 834;
		} else if (exp >= 14482227 && exp < 14503063) {
			return 835;
		} else if (exp >= 14503063 && exp < 14523900) {
			return 836;
		} else if (exp >= 14523900 && exp < 14544738) {
			return 837;
		} else if (exp >= 14544738 && exp < 14565577) {
			return 838;
		} else if (exp >= 14565577 && exp < 14586417) {
			return 839;
		} else if (exp >= 14586417 && exp < 14607258) {
			return 840;
		} else if (exp >= 14607258 && exp < 14628100) {
			return 841;
		} else if (exp >= 14628100 && exp < 14648943) {
			return 842;
		} else if (exp >= 14648943 && exp < 14669787) {
			return 843;
		} else if (exp >= 14669787 && exp < 14690632) {
			return 844;
		} else if (exp >= 14690632 && exp < 14711478) {
			return 845;
		} else if (exp >= 14711478 && exp < 14732325) {
			return 846;
		} else if (exp >= 14732325 && exp < 14753173) {
			return 847;
		} else if (exp >= 14753173 && exp < 14774022) {
			return 848;
		} else if (exp >= 14774022 && exp < 14794872) {
			return 849;
		} else if (exp >= 14794872 && exp < 14815723) {
			// Level 850 spans 14815723 - 14794872 = 20851 points.
			return 850;
		} else if (exp >= 14815723 && exp < 14836575) {
			return 851;
		} else if (exp >= 14836575 && exp < 14857428) {
			return 852;
		} else if (exp >= 14857428 && exp < 14878282) {
			return 853;
		} else if (exp >= 14878282 && exp < 14899137) {
			return 854;
		} else if (exp >= 14899137 && exp < 14919993) {
			return 855;
		} else if (exp >= 14919993 && exp < 14940850) {
			return 856;
		} else if (exp >= 14940850 && exp < 14961708) {
			return 857;
		} else if (exp >= 14961708 && exp < 14982567) {
			return 858;
		} else if (exp >= 14982567 && exp < 15003427) {
			return 859;
		} else if (exp >= 15003427 && exp < 15024288) {
			return 860;
		} else if (exp >= 15024288 && exp < 15045150) {
			return 861;
		} else if (exp >= 15045150 && exp < 15066013) {
			return 862;
		} else if (exp >= 15066013 && exp < 15086877) {
			return 863;
		} else if (exp >= 15086877 && exp < 15107742) {
			return 864;
		} else if (exp >= 15107742 && exp < 15128608) {
			return 865;
		} else if (exp >= 15128608 && exp < 15149475) {
			return 866;
		} else if (exp >= 15149475 && exp < 15170343) {
			return 867;
		} else if (exp >= 15170343 && exp < 15191212) {
			return 868;
		} else if (exp >= 15191212 && exp < 15212082) {
			return 869;
		} else if (exp >= 15212082 && exp < 15232953) {
			return 870;
		} else if (exp >= 15232953 && exp < 15253825) {
			return 871;
		} else if (exp >= 15253825 && exp < 15274698) {
			return 872;
		} else if (exp >= 15274698 && exp < 15295572) {
			return 873;
		} else if (exp >= 15295572 && exp < 15316447) {
			return 874;
		} else if (exp >= 15316447 && exp < 15337323) {
			return 875;
		} else if (exp >= 15337323 && exp < 15358200) {
			return 876;
		} else if (exp >= 15358200 && exp < 15379078) {
			return 877;
		} else if (exp >= 15379078 && exp < 15399957) {
			return 878;
		} else if (exp >= 15399957 && exp < 15420837) {
			return 879;
		} else if (exp >= 15420837 && exp < 15441718) {
			return 880;
		} else if (exp >= 15441718 && exp < 15462600) {
			return 881;
		} else if (exp >= 15462600 && exp < 15483483) {
			return 882;
		} else if (exp >= 15483483 && exp < 15504367) {
			return 883;
		} else if (exp >= 15504367 && exp < 15525252) {
			return 884;
		} else if (exp >= 15525252 && exp < 15546138) {
			return 885;
		} else if (exp >= 15546138 && exp < 15567025) {
			return 886;
		} else if (exp >= 15567025 && exp < 15587913) {
			return 887;
		} else if (exp >= 15587913 && exp < 15608802) {
			return 888;
		} else if (exp >= 15608802 && exp < 15629692) {
			return 889;
		} else if (exp >= 15629692 && exp < 15650583) {
			return 890;
		} else if (exp >= 15650583 && exp < 15671475) {
			return 891;
		} else if (exp >= 15671475 && exp < 15692368) {
			return 892;
		} else if (exp >= 15692368 && exp < 15713262) {
			return 893;
		} else if (exp >= 15713262 && exp < 15734157) {
			return 894;
		} else if (exp >= 15734157 && exp < 15755053) {
			return 895;
		} else if (exp >= 15755053 && exp < 15775950) {
			return 896;
		} else if (exp >= 15775950 && exp < 15796848) {
			return 897;
		} else if (exp >= 15796848 && exp < 15817747) {
			return 898;
		} else if (exp >= 15817747 && exp < 15838647) {
			return 899;
		} else if (exp >= 15838647 && exp < 15859548) {
			// Level 900 spans 15859548 - 15838647 = 20901 points.
			return 900;
		} else if (exp >= 15859548 && exp < 15880450) {
			// Level 901's range ends at 15880450, the threshold GetLevelByExp uses to switch to
			// GetLevelByExp_MAX, so this slice and the top one meet with no gap.
			return 901;
		} else {
			// Fallback for values outside 13795200 to 15880449. GetLevelByExp never sends such a
			// value here, and the method is private, so only a call from inside this class could
			// reach it.
			return 901;
		}
	}

	/// <summary>
	/// Covers 11719950 &lt;= exp &lt; 13795200, levels 702 to 801. With widths of 20001 + L, the
	/// total is 100 * 20001 + (702 + 801) * 50 = 2075250, which equals 13795200 - 11719950.
	/// </summary>
	private int GetLevelByExp_13795200(int exp) {
		// Only the upper bound of this first test narrows anything for values routed from
		// GetLevelByExp, since 11719950 is that method's previous threshold.
		if (exp >= 11719950 && exp < 11740653) {
			// Level 702 spans 20703 points, from 11719950 to 11740652.
			return 702;
		} else if (exp >= 11740653 && exp < 11761357) {
			return 703;
		} else if (exp >= 11761357 && exp < 11782062) {
			return 704;
		} else if (exp >= 11782062 && exp < 11802768) {
			return 705;
		} else if (exp >= 11802768 && exp < 11823475) {
			return 706;
		} else if (exp >= 11823475 && exp < 11844183) {
			return 707;
		} else if (exp >= 11844183 && exp < 11864892) {
			return 708;
		} else if (exp >= 11864892 && exp < 11885602) {
			return 709;
		} else if (exp >= 11885602 && exp < 11906313) {
			return 710;
		} else if (exp >= 11906313 && exp < 11927025) {
			return 711;
		} else if (exp >= 11927025 && exp < 11947738) {
			return 712;
		} else if (exp >= 11947738 && exp < 11968452) {
			return 713;
		} else if (exp >= 11968452 && exp < 11989167) {
			return 714;
		} else if (exp >= 11989167 && exp < 12009883) {
			// exp = 12,000,000 matches 11989167 <= exp < 12009883 and returns 715. The width is
			// 20716, which is 20001 + 715.
			return 715;
		} else if (exp >= 12009883 && exp < 12030600) {
			return 716;
		} else if (exp >= 12030600 && exp < 12051318) {
			return 717;
		} else if (exp >= 12051318 && exp < 12072037) {
			return 718;
		} else if (exp >= 12072037 && exp < 12092757) {
			return 719;
		} else if (exp >= 12092757 && exp < 12113478) {
			return 720;
		} else if (exp >= 12113478 && exp < 12134200) {
			return 721;
		} else if (exp >= 12134200 && exp < 12154923) {
			return 722;
		} else if (exp >= 12154923 && exp < 12175647) {
			return 723;
		} else if (exp >= 12175647 && exp < 12196372) {
			return 724;
		} else if (exp >= 12196372 && exp < 12217098) {
			return 725;
		} else if (exp >= 12217098 && exp < 12237825) {
			return 726;
		} else if (exp >= 12237825 && exp < 12258553) {
			return 727;
		} else if (exp >= 12258553 && exp < 12279282) {
			return 728;
		} else if (exp >= 12279282 && exp < 12300012) {
			return 729;
		} else if (exp >= 12300012 && exp < 12320743) {
			return 730;
		} else if (exp >= 12320743 && exp < 12341475) {
			return 731;
		} else if (exp >= 12341475 && exp < 12362208) {
			return 732;
		} else if (exp >= 12362208 && exp < 12382942) {
			return 733;
		} else if (exp >= 12382942 && exp < 12403677) {
			return 734;
		} else if (exp >= 12403677 && exp < 12424413) {
			return 735;
		} else if (exp >= 12424413 && exp < 12445150) {
			return 736;
		} else if (exp >= 12445150 && exp < 12465888) {
			return 737;
		} else if (exp >= 12465888 && exp < 12486627) {
			return 738;
		} else if (exp >= 12486627 && exp < 12507367) {
			return 739;
		} else if (exp >= 12507367 && exp < 12528108) {
			return 740;
		} else if (exp >= 12528108 && exp < 12548850) {
			return 741;
		} else if (exp >= 12548850 && exp < 12569593) {
			return 742;
		} else if (exp >= 12569593 && exp < 12590337) {
			return 743;
		} else if (exp >= 12590337 && exp < 12611082) {
			return 744;
		} else if (exp >= 12611082 && exp < 12631828) {
			return 745;
		} else if (exp >= 12631828 && exp < 12652575) {
			return 746;
		} else if (exp >= 12652575 && exp < 12673323) {
			return 747;
		} else if (exp >= 12673323 && exp < 12694072) {
			return 748;
		} else if (exp >= 12694072 && exp < 12714822) {
			return 749;
		} else if (exp >= 12714822 && exp < 12735573) {
			// Level 750 spans 12735573 - 12714822 = 20751 points.
			return 750;
		} else if (exp >= 12735573 && exp < 12756325) {
			return 751;
		} else if (exp >= 12756325 && exp < 12777078) {
			return 752;
		} else if (exp >= 12777078 && exp < 12797832) {
			return 753;
		} else if (exp >= 12797832 && exp < 12818587) {
			return 754;
		} else if (exp >= 12818587 && exp < 12839343) {
			return 755;
		} else if (exp >= 12839343 && exp < 12860100) {
			return 756;
		} else if (exp >= 12860100 && exp < 12880858) {
			return 757;
		} else if (exp >= 12880858 && exp < 12901617) {
			return 758;
		} else if (exp >= 12901617 && exp < 12922377) {
			return 759;
		} else if (exp >= 12922377 && exp < 12943138) {
			return 760;
		} else if (exp >= 12943138 && exp < 12963900) {
			return 761;
		} else if (exp >= 12963900 && exp < 12984663) {
			return 762;
		} else if (exp >= 12984663 && exp < 13005427) {
			return 763;
		} else if (exp >= 13005427 && exp < 13026192) {
			return 764;
		} else if (exp >= 13026192 && exp < 13046958) {
			return 765;
		} else if (exp >= 13046958 && exp < 13067725) {
			return 766;
		} else if (exp >= 13067725 && exp < 13088493) {
			return 767;
		} else if (exp >= 13088493 && exp < 13109262) {
			return 768;
		} else if (exp >= 13109262 && exp < 13130032) {
			return 769;
		} else if (exp >= 13130032 && exp < 13150803) {
			return 770;
		} else if (exp >= 13150803 && exp < 13171575) {
			return 771;
		} else if (exp >= 13171575 && exp < 13192348) {
			return 772;
		} else if (exp >= 13192348 && exp < 13213122) {
			return 773;
		} else if (exp >= 13213122 && exp < 13233897) {
			return 774;
		} else if (exp >= 13233897 && exp < 13254673) {
			return 775;
		} else if (exp >= 13254673 && exp < 13275450) {
			return 776;
		} else if (exp >= 13275450 && exp < 13296228) {
			return 777;
		} else if (exp >= 13296228 && exp < 13317007) {
			return 778;
		} else if (exp >= 13317007 && exp < 13337787) {
			return 779;
		} else if (exp >= 13337787 && exp < 13358568) {
			return 780;
		} else if (exp >= 13358568 && exp < 13379350) {
			return 781;
		} else if (exp >= 13379350 && exp < 13400133) {
			return 782;
		} else if (exp >= 13400133 && exp < 13420917) {
			return 783;
		} else if (exp >= 13420917 && exp < 13441702) {
			return 784;
		} else if (exp >= 13441702 && exp < 13462488) {
			return 785;
		} else if (exp >= 13462488 && exp < 13483275) {
			return 786;
		} else if (exp >= 13483275 && exp < 13504063) {
			return 787;
		} else if (exp >= 13504063 && exp < 13524852) {
			return 788;
		} else if (exp >= 13524852 && exp < 13545642) {
			return 789;
		} else if (exp >= 13545642 && exp < 13566433) {
			return 790;
		} else if (exp >= 13566433 && exp < 13587225) {
			return 791;
		} else if (exp >= 13587225 && exp < 13608018) {
			return 792;
		} else if (exp >= 13608018 && exp < 13628812) {
			return 793;
		} else if (exp >= 13628812 && exp < 13649607) {
			return 794;
		} else if (exp >= 13649607 && exp < 13670403) {
			return 795;
		} else if (exp >= 13670403 && exp < 13691200) {
			return 796;
		} else if (exp >= 13691200 && exp < 13711998) {
			return 797;
		} else if (exp >= 13711998 && exp < 13732797) {
			return 798;
		} else if (exp >= 13732797 && exp < 13753597) {
			return 799;
		} else if (exp >= 13753597 && exp < 13774398) {
			// Level 800 spans 13774398 - 13753597 = 20801 points.
			return 800;
		} else if (exp >= 13774398 && exp < 13795200) {
			// Level 801 ends at 13795200, the threshold GetLevelByExp uses to start the next
			// helper.
			return 801;
		} else {
			// Fallback for values outside this helper's slice, which GetLevelByExp never passes. A
			// direct call from within the class with such a value would get 801.
			return 801;
		}
	}

	/// <summary>
	/// Covers 9654700 &lt;= exp &lt; 11719950, levels 602 to 701. The widths 20001 + L sum to 100 *
	/// 20001 + (602 + 701) * 50 = 2065250, equal to 11719950 - 9654700.
	/// </summary>
	private int GetLevelByExp_11719950(int exp) {
		// 9654700 is GetLevelByExp's previous threshold, so for routed values this first test only
		// checks exp < 9675303.
		if (exp >= 9654700 && exp < 9675303) {
			// Level 602 spans 20603 points, from 9654700 to 9675302.
			return 602;
		} else if (exp >= 9675303 && exp < 9695907) {
			return 603;
		} else if (exp >= 9695907 && exp < 9716512) {
			return 604;
		} else if (exp >= 9716512 && exp < 9737118) {
			return 605;
		} else if (exp >= 9737118 && exp < 9757725) {
			return 606;
		} else if (exp >= 9757725 && exp < 9778333) {
			return 607;
		} else if (exp >= 9778333 && exp < 9798942) {
			return 608;
		} else if (exp >= 9798942 && exp < 9819552) {
			return 609;
		} else if (exp >= 9819552 && exp < 9840163) {
			return 610;
		} else if (exp >= 9840163 && exp < 9860775) {
			return 611;
		} else if (exp >= 9860775 && exp < 9881388) {
			return 612;
		} else if (exp >= 9881388 && exp < 9902002) {
			return 613;
		} else if (exp >= 9902002 && exp < 9922617) {
			return 614;
		} else if (exp >= 9922617 && exp < 9943233) {
			return 615;
		} else if (exp >= 9943233 && exp < 9963850) {
			return 616;
		} else if (exp >= 9963850 && exp < 9984468) {
			return 617;
		} else if (exp >= 9984468 && exp < 10005087) {
			// exp = 10,000,000 matches 9984468 <= exp < 10005087 and returns 618. The width is
			// 20619, which is 20001 + 618.
			return 618;
		} else if (exp >= 10005087 && exp < 10025707) {
			return 619;
		} else if (exp >= 10025707 && exp < 10046328) {
			return 620;
		} else if (exp >= 10046328 && exp < 10066950) {
			return 621;
		} else if (exp >= 10066950 && exp < 10087573) {
			return 622;
		} else if (exp >= 10087573 && exp < 10108197) {
			return 623;
		} else if (exp >= 10108197 && exp < 10128822) {
			return 624;
		} else if (exp >= 10128822 && exp < 10149448) {
			return 625;
		} else if (exp >= 10149448 && exp < 10170075) {
			return 626;
		} else if (exp >= 10170075 && exp < 10190703) {
			return 627;
		} else if (exp >= 10190703 && exp < 10211332) {
			return 628;
		} else if (exp >= 10211332 && exp < 10231962) {
			return 629;
		} else if (exp >= 10231962 && exp < 10252593) {
			return 630;
		} else if (exp >= 10252593 && exp < 10273225) {
			return 631;
		} else if (exp >= 10273225 && exp < 10293858) {
			return 632;
		} else if (exp >= 10293858 && exp < 10314492) {
			return 633;
		} else if (exp >= 10314492 && exp < 10335127) {
			return 634;
		} else if (exp >= 10335127 && exp < 10355763) {
			return 635;
		} else if (exp >= 10355763 && exp < 10376400) {
			return 636;
		} else if (exp >= 10376400 && exp < 10397038) {
			return 637;
		} else if (exp >= 10397038 && exp < 10417677) {
			return 638;
		} else if (exp >= 10417677 && exp < 10438317) {
			return 639;
		} else if (exp >= 10438317 && exp < 10458958) {
			return 640;
		} else if (exp >= 10458958 && exp < 10479600) {
			return 641;
		} else if (exp >= 10479600 && exp < 10500243) {
			return 642;
		} else if (exp >= 10500243 && exp < 10520887) {
			return 643;
		} else if (exp >= 10520887 && exp < 10541532) {
			return 644;
		} else if (exp >= 10541532 && exp < 10562178) {
			return 645;
		} else if (exp >= 10562178 && exp < 10582825) {
			return 646;
		} else if (exp >= 10582825 && exp < 10603473) {
			return 647;
		} else if (exp >= 10603473 && exp < 10624122) {
			return 648;
		} else if (exp >= 10624122 && exp < 10644772) {
			return 649;
		} else if (exp >= 10644772 && exp < 10665423) {
			// Level 650 spans 10665423 - 10644772 = 20651 points.
			return 650;
		} else if (exp >= 10665423 && exp < 10686075) {
			return 651;
		} else if (exp >= 10686075 && exp < 10706728) {
			return 652;
		} else if (exp >= 10706728 && exp < 10727382) {
			return 653;
		} else if (exp >= 10727382 && exp < 10748037) {
			return 654;
		} else if (exp >= 10748037 && exp < 10768693) {
			return 655;
		} else if (exp >= 10768693 && exp < 10789350) {
			return 656;
		} else if (exp >= 10789350 && exp < 10810008) {
			return 657;
		} else if (exp >= 10810008 && exp < 10830667) {
			return 658;
		} else if (exp >= 10830667 && exp < 10851327) {
			return 659;
		} else if (exp >= 10851327 && exp < 10871988) {
			return 660;
		} else if (exp >= 10871988 && exp < 10892650) {
			return 661;
		} else if (exp >= 10892650 && exp < 10913313) {
			return 662;
		} else if (exp >= 10913313 && exp < 10933977) {
			return 663;
		} else if (exp >= 10933977 && exp < 10954642) {
			return 664;
		} else if (exp >= 10954642 && exp < 10975308) {
			return 665;
		} else if (exp >= 10975308 && exp < 10995975) {
			return 666;
		} else if (exp >= 10995975 && exp < 11016643) {
			return 667;
		} else if (exp >= 11016643 && exp < 11037312) {
			return 668;
		} else if (exp >= 11037312 && exp < 11057982) {
			return 669;
		} else if (exp >= 11057982 && exp < 11078653) {
			return 670;
		} else if (exp >= 11078653 && exp < 11099325) {
			return 671;
		} else if (exp >= 11099325 && exp < 11119998) {
			return 672;
		} else if (exp >= 11119998 && exp < 11140672) {
			return 673;
		} else if (exp >= 11140672 && exp < 11161347) {
			return 674;
		} else if (exp >= 11161347 && exp < 11182023) {
			return 675;
		} else if (exp >= 11182023 && exp < 11202700) {
			return 676;
		} else if (exp >= 11202700 && exp < 11223378) {
			return 677;
		} else if (exp >= 11223378 && exp < 11244057) {
			return 678;
		} else if (exp >= 11244057 && exp < 11264737) {
			return 679;
		} else if (exp >= 11264737 && exp < 11285418) {
			return 680;
		} else if (exp >= 11285418 && exp < 11306100) {
			return 681;
		} else if (exp >= 11306100 && exp < 11326783) {
			return 682;
		} else if (exp >= 11326783 && exp < 11347467) {
			return 683;
		} else if (exp >= 11347467 && exp < 11368152) {
			return 684;
		} else if (exp >= 11368152 && exp < 11388838) {
			return 685;
		} else if (exp >= 11388838 && exp < 11409525) {
			return 686;
		} else if (exp >= 11409525 && exp < 11430213) {
			return 687;
		} else if (exp >= 11430213 && exp < 11450902) {
			return 688;
		} else if (exp >= 11450902 && exp < 11471592) {
			return 689;
		} else if (exp >= 11471592 && exp < 11492283) {
			return 690;
		} else if (exp >= 11492283 && exp < 11512975) {
			return 691;
		} else if (exp >= 11512975 && exp < 11533668) {
			return 692;
		} else if (exp >= 11533668 && exp < 11554362) {
			return 693;
		} else if (exp >= 11554362 && exp < 11575057) {
			return 694;
		} else if (exp >= 11575057 && exp < 11595753) {
			return 695;
		} else if (exp >= 11595753 && exp < 11616450) {
			return 696;
		} else if (exp >= 11616450 && exp < 11637148) {
			return 697;
		} else if (exp >= 11637148 && exp < 11657847) {
			return 698;
		} else if (exp >= 11657847 && exp < 11678547) {
			return 699;
		} else if (exp >= 11678547 && exp < 11699248) {
			// Level 700 spans 11699248 - 11678547 = 20701 points.
			return 700;
		} else if (exp >= 11699248 && exp < 11719950) {
			// Level 701 ends at 11719950, where GetLevelByExp switches to the next helper.
			return 701;
		} else {
			// Fallback for values outside 9654700 to 11719949, which GetLevelByExp never sends
			// here.
			return 701;
		}
	}

	/// <summary>
	/// Covers 7599450 &lt;= exp &lt; 9654700, levels 502 to 601. The widths 20001 + L sum to 100 *
	/// 20001 + (502 + 601) * 50 = 2055250, equal to 9654700 - 7599450.
	/// </summary>
	private int GetLevelByExp_9654700(int exp) {
		// The lower bound matches GetLevelByExp's previous threshold, so only the upper bound
		// 7619953 filters routed values here.
		if (exp >= 7599450 && exp < 7619953) {
			// Level 502 spans 20503 points, from 7599450 to 7619952.
			return 502;
		} else if (exp >= 7619953 && exp < 7640457) {
			return 503;
		} else if (exp >= 7640457 && exp < 7660962) {
			return 504;
		} else if (exp >= 7660962 && exp < 7681468) {
			return 505;
		} else if (exp >= 7681468 && exp < 7701975) {
			return 506;
		} else if (exp >= 7701975 && exp < 7722483) {
			return 507;
		} else if (exp >= 7722483 && exp < 7742992) {
			return 508;
		} else if (exp >= 7742992 && exp < 7763502) {
			return 509;
		} else if (exp >= 7763502 && exp < 7784013) {
			return 510;
		} else if (exp >= 7784013 && exp < 7804525) {
			return 511;
		} else if (exp >= 7804525 && exp < 7825038) {
			return 512;
		} else if (exp >= 7825038 && exp < 7845552) {
			return 513;
		} else if (exp >= 7845552 && exp < 7866067) {
			return 514;
		} else if (exp >= 7866067 && exp < 7886583) {
			return 515;
		} else if (exp >= 7886583 && exp < 7907100) {
			return 516;
		} else if (exp >= 7907100 && exp < 7927618) {
			return 517;
		} else if (exp >= 7927618 && exp < 7948137) {
			return 518;
		} else if (exp >= 7948137 && exp < 7968657) {
			return 519;
		} else if (exp >= 7968657 && exp < 7989178) {
			return 520;
		} else if (exp >= 7989178 && exp < 8009700) {
			// exp = 8,000,000 matches 7989178 <= exp < 8009700 and returns 521. The width is
			// 20522, which is 20001 + 521.
			return 521;
		} else if (exp >= 8009700 && exp < 8030223) {
			return 522;
		} else if (exp >= 8030223 && exp < 8050747) {
			return 523;
		} else if (exp >= 8050747 && exp < 8071272) {
			return 524;
		} else if (exp >= 8071272 && exp < 8091798) {
			return 525;
		} else if (exp >= 8091798 && exp < 8112325) {
			return 526;
		} else if (exp >= 8112325 && exp < 8132853) {
			return 527;
		} else if (exp >= 8132853 && exp < 8153382) {
			return 528;
		} else if (exp >= 8153382 && exp < 8173912) {
			return 529;
		} else if (exp >= 8173912 && exp < 8194443) {
			return 530;
		} else if (exp >= 8194443 && exp < 8214975) {
			return 531;
		} else if (exp >= 8214975 && exp < 8235508) {
			return 532;
		} else if (exp >= 8235508 && exp < 8256042) {
			return 533;
		} else if (exp >= 8256042 && exp < 8276577) {
			return 534;
		} else if (exp >= 8276577 && exp < 8297113) {
			return 535;
		} else if (exp >= 8297113 && exp < 8317650) {
			return 536;
		} else if (exp >= 8317650 && exp < 8338188) {
			return 537;
		} else if (exp >= 8338188 && exp < 8358727) {
			return 538;
		} else if (exp >= 8358727 && exp < 8379267) {
			return 539;
		} else if (exp >= 8379267 && exp < 8399808) {
			return 540;
		} else if (exp >= 8399808 && exp < 8420350) {
			return 541;
		} else if (exp >= 8420350 && exp < 8440893) {
			return 542;
		} else if (exp >= 8440893 && exp < 8461437) {
			return 543;
		} else if (exp >= 8461437 && exp < 8481982) {
			return 544;
		} else if (exp >= 8481982 && exp < 8502528) {
			return 545;
		} else if (exp >= 8502528 && exp < 8523075) {
			return 546;
		} else if (exp >= 8523075 && exp < 8543623) {
			return 547;
		} else if (exp >= 8543623 && exp < 8564172) {
			return 548;
		} else if (exp >= 8564172 && exp < 8584722) {
			return 549;
		} else if (exp >= 8584722 && exp < 8605273) {
			// Level 550 spans 8605273 - 8584722 = 20551 points.
			return 550;
		} else if (exp >= 8605273 && exp < 8625825) {
			return 551;
		} else if (exp >= 8625825 && exp < 8646378) {
			return 552;
		} else if (exp >= 8646378 && exp < 8666932) {
			return 553;
		} else if (exp >= 8666932 && exp < 8687487) {
			return 554;
		} else if (exp >= 8687487 && exp < 8708043) {
			return 555;
		} else if (exp >= 8708043 && exp < 8728600) {
			return 556;
		} else if (exp >= 8728600 && exp < 8749158) {
			return 557;
		} else if (exp >= 8749158 && exp < 8769717) {
			return 558;
		} else if (exp >= 8769717 && exp < 8790277) {
			return 559;
		} else if (exp >= 8790277 && exp < 8810838) {
			return 560;
		} else if (exp >= 8810838 && exp < 8831400) {
			return 561;
		} else if (exp >= 8831400 && exp < 8851963) {
			return 562;
		} else if (exp >= 8851963 && exp < 8872527) {
			return 563;
		} else if (exp >= 8872527 && exp < 8893092) {
			return 564;
		} else if (exp >= 8893092 && exp < 8913658) {
			return 565;
		} else if (exp >= 8913658 && exp < 8934225) {
			return 566;
		} else if (exp >= 8934225 && exp < 8954793) {
			return 567;
		} else if (exp >= 8954793 && exp < 8975362) {
			return 568;
		} else if (exp >= 8975362 && exp < 8995932) {
			return 569;
		} else if (exp >= 8995932 && exp < 9016503) {
			return 570;
		} else if (exp >= 9016503 && exp < 9037075) {
			return 571;
		} else if (exp >= 9037075 && exp < 9057648) {
			return 572;
		} else if (exp >= 9057648 && exp < 9078222) {
			return 573;
		} else if (exp >= 9078222 && exp < 9098797) {
			return 574;
		} else if (exp >= 9098797 && exp < 9119373) {
			return 575;
		} else if (exp >= 9119373 && exp < 9139950) {
			return 576;
		} else if (exp >= 9139950 && exp < 9160528) {
			return 577;
		} else if (exp >= 9160528 && exp < 9181107) {
			return 578;
		} else if (exp >= 9181107 && exp < 9201687) {
			return 579;
		} else if (exp >= 9201687 && exp < 9222268) {
			return 580;
		} else if (exp >= 9222268 && exp < 9242850) {
			return 581;
		} else if (exp >= 9242850 && exp < 9263433) {
			return 582;
		} else if (exp >= 9263433 && exp < 9284017) {
			return 583;
		} else if (exp >= 9284017 && exp < 9304602) {
			return 584;
		} else if (exp >= 9304602 && exp < 9325188) {
			return 585;
		} else if (exp >= 9325188 && exp < 9345775) {
			return 586;
		} else if (exp >= 9345775 && exp < 9366363) {
			return 587;
		} else if (exp >= 9366363 && exp < 9386952) {
			return 588;
		} else if (exp >= 9386952 && exp < 9407542) {
			return 589;
		} else if (exp >= 9407542 && exp < 9428133) {
			return 590;
		} else if (exp >= 9428133 && exp < 9448725) {
			return 591;
		} else if (exp >= 9448725 && exp < 9469318) {
			return 592;
		} else if (exp >= 9469318 && exp < 9489912) {
			return 593;
		} else if (exp >= 9489912 && exp < 9510507) {
			return 594;
		} else if (exp >= 9510507 && exp < 9531103) {
			return 595;
		} else if (exp >= 9531103 && exp < 9551700) {
			return 596;
		} else if (exp >= 9551700 && exp < 9572298) {
			return 597;
		} else if (exp >= 9572298 && exp < 9592897) {
			return 598;
		} else if (exp >= 9592897 && exp < 9613497) {
			return 599;
		} else if (exp >= 9613497 && exp < 9634098) {
			// Level 600 spans 9634098 - 9613497 = 20601 points.
			return 600;
		} else if (exp >= 9634098 && exp < 9654700) {
			// Level 601 ends at 9654700, the next threshold in GetLevelByExp.
			return 601;
		} else {
			// Fallback for values outside this slice, which GetLevelByExp never passes.
			return 601;
		}
	}

	/// <summary>
	/// Covers 5554200 &lt;= exp &lt; 7599450, levels 402 to 501. The widths 20001 + L sum to 100 *
	/// 20001 + (402 + 501) * 50 = 2045250, equal to 7599450 - 5554200.
	/// </summary>
	private int GetLevelByExp_7599450(int exp) {
		// 5554200 is GetLevelByExp's previous threshold, so for routed values this first test only
		// checks exp < 5574603.
		if (exp >= 5554200 && exp < 5574603) {
			// Level 402 spans 20403 points, from 5554200 to 5574602.
			return 402;
		} else if (exp >= 5574603 && exp < 5595007) {
			return 403;
		} else if (exp >= 5595007 && exp < 5615412) {
			return 404;
		} else if (exp >= 5615412 && exp < 5635818) {
			return 405;
		} else if (exp >= 5635818 && exp < 5656225) {
			return 406;
		} else if (exp >= 5656225 && exp < 5676633) {
			return 407;
		} else if (exp >= 5676633 && exp < 5697042) {
			return 408;
		} else if (exp >= 5697042 && exp < 5717452) {
			return 409;
		} else if (exp >= 5717452 && exp < 5737863) {
			return 410;
		} else if (exp >= 5737863 && exp < 5758275) {
			return 411;
		} else if (exp >= 5758275 && exp < 5778688) {
			return 412;
		} else if (exp >= 5778688 && exp < 5799102) {
			return 413;
		} else if (exp >= 5799102 && exp < 5819517) {
			return 414;
		} else if (exp >= 5819517 && exp < 5839933) {
			return 415;
		} else if (exp >= 5839933 && exp < 5860350) {
			return 416;
		} else if (exp >= 5860350 && exp < 5880768) {
			return 417;
		} else if (exp >= 5880768 && exp < 5901187) {
			return 418;
		} else if (exp >= 5901187 && exp < 5921607) {
			return 419;
		} else if (exp >= 5921607 && exp < 5942028) {
			return 420;
		} else if (exp >= 5942028 && exp < 5962450) {
			return 421;
		} else if (exp >= 5962450 && exp < 5982873) {
			return 422;
		} else if (exp >= 5982873 && exp < 6003297) {
			// exp = 6,000,000 matches 5982873 <= exp < 6003297 and returns 423. The width is
			// 20424, which is 20001 + 423.
			return 423;
		} else if (exp >= 6003297 && exp < 6023722) {
			return 424;
		} else if (exp >= 6023722 && exp < 6044148) {
			return 425;
		} else if (exp >= 6044148 && exp < 6064575) {
			return 426;
		} else if (exp >= 6064575 && exp < 6085003) {
			return 427;
		} else if (exp >= 6085003 && exp < 6105432) {
			return 428;
		} else if (exp >= 6105432 && exp < 6125862) {
			return 429;
		} else if (exp >= 6125862 && exp < 6146293) {
			return 430;
		} else if (exp >= 6146293 && exp < 6166725) {
			return 431;
		} else if (exp >= 6166725 && exp < 6187158) {
			return 432;
		} else if (exp >= 6187158 && exp < 6207592) {
			return 433;
		} else if (exp >= 6207592 && exp < 6228027) {
			return 434;
		} else if (exp >= 6228027 && exp < 6248463) {
			return 435;
		} else if (exp >= 6248463 && exp < 6268900) {
			return 436;
		} else if (exp >= 6268900 && exp < 6289338) {
			return 437;
		} else if (exp >= 6289338 && exp < 6309777) {
			return 438;
		} else if (exp >= 6309777 && exp < 6330217) {
			return 439;
		} else if (exp >= 6330217 && exp < 6350658) {
			return 440;
		} else if (exp >= 6350658 && exp < 6371100) {
			return 441;
		} else if (exp >= 6371100 && exp < 6391543) {
			return 442;
		} else if (exp >= 6391543 && exp < 6411987) {
			return 443;
		} else if (exp >= 6411987 && exp < 6432432) {
			return 444;
		} else if (exp >= 6432432 && exp < 6452878) {
			return 445;
		} else if (exp >= 6452878 && exp < 6473325) {
			return 446;
		} else if (exp >= 6473325 && exp < 6493773) {
			return 447;
		} else if (exp >= 6493773 && exp < 6514222) {
			return 448;
		} else if (exp >= 6514222 && exp < 6534672) {
			return 449;
		} else if (exp >= 6534672 && exp < 6555123) {
			// Level 450 spans 6555123 - 6534672 = 20451 points.
			return 450;
		} else if (exp >= 6555123 && exp < 6575575) {
			return 451;
		} else if (exp >= 6575575 && exp < 6596028) {
			return 452;
		} else if (exp >= 6596028 && exp < 6616482) {
			return 453;
		} else if (exp >= 6616482 && exp < 6636937) {
			return 454;
		} else if (exp >= 6636937 && exp < 6657393) {
			return 455;
		} else if (exp >= 6657393 && exp < 6677850) {
			return 456;
		} else if (exp >= 6677850 && exp < 6698308) {
			return 457;
		} else if (exp >= 6698308 && exp < 6718767) {
			return 458;
		} else if (exp >= 6718767 && exp < 6739227) {
			return 459;
		} else if (exp >= 6739227 && exp < 6759688) {
			return 460;
		} else if (exp >= 6759688 && exp < 6780150) {
			return 461;
		} else if (exp >= 6780150 && exp < 6800613) {
			return 462;
		} else if (exp >= 6800613 && exp < 6821077) {
			return 463;
		} else if (exp >= 6821077 && exp < 6841542) {
			return 464;
		} else if (exp >= 6841542 && exp < 6862008) {
			return 465;
		} else if (exp >= 6862008 && exp < 6882475) {
			return 466;
		} else if (exp >= 6882475 && exp < 6902943) {
			return 467;
		} else if (exp >= 6902943 && exp < 6923412) {
			return 468;
		} else if (exp >= 6923412 && exp < 6943882) {
			return 469;
		} else if (exp >= 6943882 && exp < 6964353) {
			return 470;
		} else if (exp >= 6964353 && exp < 6984825) {
			return 471;
		} else if (exp >= 6984825 && exp < 7005298) {
			return 472;
		} else if (exp >= 7005298 && exp < 7025772) {
			return 473;
		} else if (exp >= 7025772 && exp < 7046247) {
			return 474;
		} else if (exp >= 7046247 && exp < 7066723) {
			return 475;
		} else if (exp >= 7066723 && exp < 7087200) {
			return 476;
		} else if (exp >= 7087200 && exp < 7107678) {
			return 477;
		} else if (exp >= 7107678 && exp < 7128157) {
			return 478;
		} else if (exp >= 7128157 && exp < 7148637) {
			return 479;
		} else if (exp >= 7148637 && exp < 7169118) {
			return 480;
		} else if (exp >= 7169118 && exp < 7189600) {
			return 481;
		} else if (exp >= 7189600 && exp < 7210083) {
			return 482;
		} else if (exp >= 7210083 && exp < 7230567) {
			return 483;
		} else if (exp >= 7230567 && exp < 7251052) {
			return 484;
		} else if (exp >= 7251052 && exp < 7271538) {
			return 485;
		} else if (exp >= 7271538 && exp < 7292025) {
			return 486;
		} else if (exp >= 7292025 && exp < 7312513) {
			return 487;
		} else if (exp >= 7312513 && exp < 7333002) {
			return 488;
		} else if (exp >= 7333002 && exp < 7353492) {
			return 489;
		} else if (exp >= 7353492 && exp < 7373983) {
			return 490;
		} else if (exp >= 7373983 && exp < 7394475) {
			return 491;
		} else if (exp >= 7394475 && exp < 7414968) {
			return 492;
		} else if (exp >= 7414968 && exp < 7435462) {
			return 493;
		} else if (exp >= 7435462 && exp < 7455957) {
			return 494;
		} else if (exp >= 7455957 && exp < 7476453) {
			return 495;
		} else if (exp >= 7476453 && exp < 7496950) {
			return 496;
		} else if (exp >= 7496950 && exp < 7517448) {
			return 497;
		} else if (exp >= 7517448 && exp < 7537947) {
			return 498;
		} else if (exp >= 7537947 && exp < 7558447) {
			return 499;
		} else if (exp >= 7558447 && exp < 7578948) {
			// Level 500 spans 7578948 - 7558447 = 20501 points.
			return 500;
		} else if (exp >= 7578948 && exp < 7599450) {
			// Level 501 ends at 7599450, where GetLevelByExp hands off to the next helper.
			return 501;
		} else {
			// Fallback for values outside 5554200 to 7599449, which GetLevelByExp never sends
			// here.
			return 501;
		}
	}

	/// <summary>
	/// Covers 3518950 &lt;= exp &lt; 5554200, levels 302 to 401. The widths 20001 + L sum to 100 *
	/// 20001 + (302 + 401) * 50 = 2035250, equal to 5554200 - 3518950.
	/// </summary>
	private int GetLevelByExp_5554200(int exp) {
		// The lower bound equals GetLevelByExp's previous threshold, so for routed values only exp
		// < 3539253 is checked here.
		if (exp >= 3518950 && exp < 3539253) {
			// Level 302 spans 20303 points, from 3518950 to 3539252.
			return 302;
		} else if (exp >= 3539253 && exp < 3559557) {
			return 303;
		} else if (exp >= 3559557 && exp < 3579862) {
			return 304;
		} else if (exp >= 3579862 && exp < 3600168) {
			return 305;
		} else if (exp >= 3600168 && exp < 3620475) {
			return 306;
		} else if (exp >= 3620475 && exp < 3640783) {
			return 307;
		} else if (exp >= 3640783 && exp < 3661092) {
			return 308;
		} else if (exp >= 3661092 && exp < 3681402) {
			return 309;
		} else if (exp >= 3681402 && exp < 3701713) {
			return 310;
		} else if (exp >= 3701713 && exp < 3722025) {
			return 311;
		} else if (exp >= 3722025 && exp < 3742338) {
			return 312;
		} else if (exp >= 3742338 && exp < 3762652) {
			return 313;
		} else if (exp >= 3762652 && exp < 3782967) {
			return 314;
		} else if (exp >= 3782967 && exp < 3803283) {
			return 315;
		} else if (exp >= 3803283 && exp < 3823600) {
			return 316;
		} else if (exp >= 3823600 && exp < 3843918) {
			return 317;
		} else if (exp >= 3843918 && exp < 3864237) {
			return 318;
		} else if (exp >= 3864237 && exp < 3884557) {
			return 319;
		} else if (exp >= 3884557 && exp < 3904878) {
			return 320;
		} else if (exp >= 3904878 && exp < 3925200) {
			return 321;
		} else if (exp >= 3925200 && exp < 3945523) {
			return 322;
		} else if (exp >= 3945523 && exp < 3965847) {
			return 323;
		} else if (exp >= 3965847 && exp < 3986172) {
			return 324;
		} else if (exp >= 3986172 && exp < 4006498) {
			// exp = 4,000,000 matches 3986172 <= exp < 4006498 and returns 325. The width is
			// 20326, which is 20001 + 325.
			return 325;
		} else if (exp >= 4006498 && exp < 4026825) {
			return 326;
		} else if (exp >= 4026825 && exp < 4047153) {
			return 327;
		} else if (exp >= 4047153 && exp < 4067482) {
			return 328;
		} else if (exp >= 4067482 && exp < 4087812) {
			return 329;
		} else if (exp >= 4087812 && exp < 4108143) {
			return 330;
		} else if (exp >= 4108143 && exp < 4128475) {
			return 331;
		} else if (exp >= 4128475 && exp < 4148808) {
			return 332;
		} else if (exp >= 4148808 && exp < 4169142) {
			return 333;
		} else if (exp >= 4169142 && exp < 4189477) {
			return 334;
		} else if (exp >= 4189477 && exp < 4209813) {
			return 335;
		} else if (exp >= 4209813 && exp < 4230150) {
			return 336;
		} else if (exp >= 4230150 && exp < 4250488) {
			return 337;
		} else if (exp >= 4250488 && exp < 4270827) {
			return 338;
		} else if (exp >= 4270827 && exp < 4291167) {
			return 339;
		} else if (exp >= 4291167 && exp < 4311508) {
			return 340;
		} else if (exp >= 4311508 && exp < 4331850) {
			return 341;
		} else if (exp >= 4331850 && exp < 4352193) {
			return 342;
		} else if (exp >= 4352193 && exp < 4372537) {
			return 343;
		} else if (exp >= 4372537 && exp < 4392882) {
			return 344;
		} else if (exp >= 4392882 && exp < 4413228) {
			return 345;
		} else if (exp >= 4413228 && exp < 4433575) {
			return 346;
		} else if (exp >= 4433575 && exp < 4453923) {
			return 347;
		} else if (exp >= 4453923 && exp < 4474272) {
			return 348;
		} else if (exp >= 4474272 && exp < 4494622) {
			return 349;
		} else if (exp >= 4494622 && exp < 4514973) {
			// Level 350 spans 4514973 - 4494622 = 20351 points.
			return 350;
		} else if (exp >= 4514973 && exp < 4535325) {
			return 351;
		} else if (exp >= 4535325 && exp < 4555678) {
			return 352;
		} else if (exp >= 4555678 && exp < 4576032) {
			return 353;
		} else if (exp >= 4576032 && exp < 4596387) {
			return 354;
		} else if (exp >= 4596387 && exp < 4616743) {
			return 355;
		} else if (exp >= 4616743 && exp < 4637100) {
			return 356;
		} else if (exp >= 4637100 && exp < 4657458) {
			return 357;
		} else if (exp >= 4657458 && exp < 4677817) {
			return 358;
		} else if (exp >= 4677817 && exp < 4698177) {
			return 359;
		} else if (exp >= 4698177 && exp < 4718538) {
			return 360;
		} else if (exp >= 4718538 && exp < 4738900) {
			return 361;
		} else if (exp >= 4738900 && exp < 4759263) {
			return 362;
		} else if (exp >= 4759263 && exp < 4779627) {
			return 363;
		} else if (exp >= 4779627 && exp < 4799992) {
			return 364;
		} else if (exp >= 4799992 && exp < 4820358) {
			return 365;
		} else if (exp >= 4820358 && exp < 4840725) {
			return 366;
		} else if (exp >= 4840725 && exp < 4861093) {
			return 367;
		} else if (exp >= 4861093 && exp < 4881462) {
			return 368;
		} else if (exp >= 4881462 && exp < 4901832) {
			return 369;
		} else if (exp >= 4901832 && exp < 4922203) {
			return 370;
		} else if (exp >= 4922203 && exp < 4942575) {
			return 371;
		} else if (exp >= 4942575 && exp < 4962948) {
			return 372;
		} else if (exp >= 4962948 && exp < 4983322) {
			return 373;
		} else if (exp >= 4983322 && exp < 5003697) {
			return 374;
		} else if (exp >= 5003697 && exp < 5024073) {
			return 375;
		} else if (exp >= 5024073 && exp < 5044450) {
			return 376;
		} else if (exp >= 5044450 && exp < 5064828) {
			return 377;
		} else if (exp >= 5064828 && exp < 5085207) {
			return 378;
		} else if (exp >= 5085207 && exp < 5105587) {
			return 379;
		} else if (exp >= 5105587 && exp < 5125968) {
			return 380;
		} else if (exp >= 5125968 && exp < 5146350) {
			return 381;
		} else if (exp >= 5146350 && exp < 5166733) {
			return 382;
		} else if (exp >= 5166733 && exp < 5187117) {
			return 383;
		} else if (exp >= 5187117 && exp < 5207502) {
			return 384;
		} else if (exp >= 5207502 && exp < 5227888) {
			return 385;
		} else if (exp >= 5227888 && exp < 5248275) {
			return 386;
		} else if (exp >= 5248275 && exp < 5268663) {
			return 387;
		} else if (exp >= 5268663 && exp < 5289052) {
			return 388;
		} else if (exp >= 5289052 && exp < 5309442) {
			return 389;
		} else if (exp >= 5309442 && exp < 5329833) {
			return 390;
		} else if (exp >= 5329833 && exp < 5350225) {
			return 391;
		} else if (exp >= 5350225 && exp < 5370618) {
			return 392;
		} else if (exp >= 5370618 && exp < 5391012) {
			return 393;
		} else if (exp >= 5391012 && exp < 5411407) {
			return 394;
		} else if (exp >= 5411407 && exp < 5431803) {
			return 395;
		} else if (exp >= 5431803 && exp < 5452200) {
			return 396;
		} else if (exp >= 5452200 && exp < 5472598) {
			return 397;
		} else if (exp >= 5472598 && exp < 5492997) {
			return 398;
		} else if (exp >= 5492997 && exp < 5513397) {
			return 399;
		} else if (exp >= 5513397 && exp < 5533798) {
			// Level 400 spans 5533798 - 5513397 = 20401 points.
			return 400;
		} else if (exp >= 5533798 && exp < 5554200) {
			// Level 401 ends at 5554200, the next threshold in GetLevelByExp.
			return 401;
		} else {
			// Fallback for values outside this slice, which GetLevelByExp never passes.
			return 401;
		}
	}

	/// <summary>
	/// Covers 1493700 &lt;= exp &lt; 3518950, levels 202 to 301. The widths 20001 + L sum to 100 *
	/// 20001 + (202 + 301) * 50 = 2025250, equal to 3518950 - 1493700.
	/// </summary>
	private int GetLevelByExp_3518950(int exp) {
		// 1493700 is GetLevelByExp's previous threshold, so for routed values only exp < 1513903
		// is tested here.
		if (exp >= 1493700 && exp < 1513903) {
			// Level 202 spans 20203 points, from 1493700 to 1513902. Each following start adds
			// 20001 + L, e.g. 1493700 + 20203 = 1513903.
			return 202;
		} else if (exp >= 1513903 && exp < 1534107) {
			return 203;
		} else if (exp >= 1534107 && exp < 1554312) {
			return 204;
		} else if (exp >= 1554312 && exp < 1574518) {
			return 205;
		} else if (exp >= 1574518 && exp < 1594725) {
			return 206;
		} else if (exp >= 1594725 && exp < 1614933) {
			return 207;
		} else if (exp >= 1614933 && exp < 1635142) {
			return 208;
		} else if (exp >= 1635142 && exp < 1655352) {
			return 209;
		} else if (exp >= 1655352 && exp < 1675563) {
			return 210;
		} else if (exp >= 1675563 && exp < 1695775) {
			return 211;
		} else if (exp >= 1695775 && exp < 1715988) {
			return 212;
		} else if (exp >= 1715988 && exp < 1736202) {
			return 213;
		} else if (exp >= 1736202 && exp < 1756417) {
			return 214;
		} else if (exp >= 1756417 && exp < 1776633) {
			return 215;
		} else if (exp >= 1776633 && exp < 1796850) {
			return 216;
		} else if (exp >= 1796850 && exp < 1817068) {
			return 217;
		} else if (exp >= 1817068 && exp < 1837287) {
			return 218;
		} else if (exp >= 1837287 && exp < 1857507) {
			return 219;
		} else if (exp >= 1857507 && exp < 1877728) {
			return 220;
		} else if (exp >= 1877728 && exp < 1897950) {
			return 221;
		} else if (exp >= 1897950 && exp < 1918173) {
			return 222;
		} else if (exp >= 1918173 && exp < 1938397) {
			return 223;
		} else if (exp >= 1938397 && exp < 1958622) {
			return 224;
		} else if (exp >= 1958622 && exp < 1978848) {
			return 225;
		} else if (exp >= 1978848 && exp < 1999075) {
			return 226;
		} else if (exp >= 1999075 && exp < 2019303) {
			// exp = 2,000,000 matches 1999075 <= exp < 2019303 and returns 227. The width is
			// 20228, which is 20001 + 227.
			return 227;
		} else if (exp >= 2019303 && exp < 2039532) {
			return 228;
		} else if (exp >= 2039532 && exp < 2059762) {
			return 229;
		} else if (exp >= 2059762 && exp < 2079993) {
			return 230;
		} else if (exp >= 2079993 && exp < 2100225) {
			return 231;
		} else if (exp >= 2100225 && exp < 2120458) {
			return 232;
		} else if (exp >= 2120458 && exp < 2140692) {
			return 233;
		} else if (exp >= 2140692 && exp < 2160927) {
			return 234;
		} else if (exp >= 2160927 && exp < 2181163) {
			return 235;
		} else if (exp >= 2181163 && exp < 2201400) {
			return 236;
		} else if (exp >= 2201400 && exp < 2221638) {
			return 237;
		} else if (exp >= 2221638 && exp < 2241877) {
			return 238;
		} else if (exp >= 2241877 && exp < 2262117) {
			return 239;
		} else if (exp >= 2262117 && exp < 2282358) {
			return 240;
		} else if (exp >= 2282358 && exp < 2302600) {
			return 241;
		} else if (exp >= 2302600 && exp < 2322843) {
			return 242;
		} else if (exp >= 2322843 && exp < 2343087) {
			return 243;
		} else if (exp >= 2343087 && exp < 2363332) {
			return 244;
		} else if (exp >= 2363332 && exp < 2383578) {
			return 245;
		} else if (exp >= 2383578 && exp < 2403825) {
			return 246;
		} else if (exp >= 2403825 && exp < 2424073) {
			return 247;
		} else if (exp >= 2424073 && exp < 2444322) {
			return 248;
		} else if (exp >= 2444322 && exp < 2464572) {
			return 249;
		} else if (exp >= 2464572 && exp < 2484823) {
			// Level 250 spans 2484823 - 2464572 = 20251 points.
			return 250;
		} else if (exp >= 2484823 && exp < 2505075) {
			return 251;
		} else if (exp >= 2505075 && exp < 2525328) {
			return 252;
		} else if (exp >= 2525328 && exp < 2545582) {
			return 253;
		} else if (exp >= 2545582 && exp < 2565837) {
			return 254;
		} else if (exp >= 2565837 && exp < 2586093) {
			return 255;
		} else if (exp >= 2586093 && exp < 2606350) {
			return 256;
		} else if (exp >= 2606350 && exp < 2626608) {
			return 257;
		} else if (exp >= 2626608 && exp < 2646867) {
			return 258;
		} else if (exp >= 2646867 && exp < 2667127) {
			return 259;
		} else if (exp >= 2667127 && exp < 2687388) {
			return 260;
		} else if (exp >= 2687388 && exp < 2707650) {
			return 261;
		} else if (exp >= 2707650 && exp < 2727913) {
			return 262;
		} else if (exp >= 2727913 && exp < 2748177) {
			return 263;
		} else if (exp >= 2748177 && exp < 2768442) {
			return 264;
		} else if (exp >= 2768442 && exp < 2788708) {
			return 265;
		} else if (exp >= 2788708 && exp < 2808975) {
			return 266;
		} else if (exp >= 2808975 && exp < 2829243) {
			return 267;
		} else if (exp >= 2829243 && exp < 2849512) {
			return 268;
		} else if (exp >= 2849512 && exp < 2869782) {
			return 269;
		} else if (exp >= 2869782 && exp < 2890053) {
			return 270;
		} else if (exp >= 2890053 && exp < 2910325) {
			return 271;
		} else if (exp >= 2910325 && exp < 2930598) {
			return 272;
		} else if (exp >= 2930598 && exp < 2950872) {
			return 273;
		} else if (exp >= 2950872 && exp < 2971147) {
			return 274;
		} else if (exp >= 2971147 && exp < 2991423) {
			return 275;
		} else if (exp >= 2991423 && exp < 3011700) {
			return 276;
		} else if (exp >= 3011700 && exp < 3031978) {
			return 277;
		} else if (exp >= 3031978 && exp < 3052257) {
			return 278;
		} else if (exp >= 3052257 && exp < 3072537) {
			return 279;
		} else if (exp >= 3072537 && exp < 3092818) {
			return 280;
		} else if (exp >= 3092818 && exp < 3113100) {
			return 281;
		} else if (exp >= 3113100 && exp < 3133383) {
			return 282;
		} else if (exp >= 3133383 && exp < 3153667) {
			return 283;
		} else if (exp >= 3153667 && exp < 3173952) {
			return 284;
		} else if (exp >= 3173952 && exp < 3194238) {
			return 285;
		} else if (exp >= 3194238 && exp < 3214525) {
			return 286;
		} else if (exp >= 3214525 && exp < 3234813) {
			return 287;
		} else if (exp >= 3234813 && exp < 3255102) {
			return 288;
		} else if (exp >= 3255102 && exp < 3275392) {
			return 289;
		} else if (exp >= 3275392 && exp < 3295683) {
			return 290;
		} else if (exp >= 3295683 && exp < 3315975) {
			return 291;
		} else if (exp >= 3315975 && exp < 3336268) {
			return 292;
		} else if (exp >= 3336268 && exp < 3356562) {
			return 293;
		} else if (exp >= 3356562 && exp < 3376857) {
			return 294;
		} else if (exp >= 3376857 && exp < 3397153) {
			return 295;
		} else if (exp >= 3397153 && exp < 3417450) {
			return 296;
		} else if (exp >= 3417450 && exp < 3437748) {
			return 297;
		} else if (exp >= 3437748 && exp < 3458047) {
			return 298;
		} else if (exp >= 3458047 && exp < 3478347) {
			return 299;
		} else if (exp >= 3478347 && exp < 3498648) {
			// Level 300 spans 3498648 - 3478347 = 20301 points.
			return 300;
		} else if (exp >= 3498648 && exp < 3518950) {
			// Level 301 ends at 3518950, where GetLevelByExp switches to the next helper.
			return 301;
		} else {
			// Fallback for values outside 1493700 to 3518949, which GetLevelByExp never sends
			// here.
			return 301;
		}
	}

	/// <summary>
	/// Covers 202300 &lt;= exp &lt; 1493700, levels 101 to 201, the only helper with 101 levels.
	/// Through most of this slice each level's width grows by L + 6 over the previous one: 5760 for
	/// level 101, 5868 for 102 and 5977 for 103. From level 200 the widths follow 20001 + L, the
	/// rule every higher helper uses.
	/// </summary>
	private int GetLevelByExp_1493700(int exp) {
		// 202300 is GetLevelByExp's first threshold, so routed values pass the lower test and only
		// exp < 208060 decides.
		if (exp >= 202300 && exp < 208060) {
			// Level 101 spans 5760 points, from 202300 to 208059, which is 107 more than level
			// 100's 5653.
			return 101;
		} else if (exp >= 208060 && exp < 213928) {
			// Level 102 spans 5868 = 5760 + 108 points.
			return 102;
		} else if (exp >= 213928 && exp < 219905) {
			// Level 103 spans 5977 = 5868 + 109 points.
			return 103;
		} else if (exp >= 219905 && exp < 225992) {
			return 104;
		} else if (exp >= 225992 && exp < 232190) {
			return 105;
		} else if (exp >= 232190 && exp < 238500) {
			return 106;
		} else if (exp >= 238500 && exp < 244923) {
			return 107;
		} else if (exp >= 244923 && exp < 251460) {
			return 108;
		} else if (exp >= 251460 && exp < 258112) {
			return 109;
		} else if (exp >= 258112 && exp < 264880) {
			return 110;
		} else if (exp >= 264880 && exp < 271765) {
			return 111;
		} else if (exp >= 271765 && exp < 278768) {
			return 112;
		} else if (exp >= 278768 && exp < 285890) {
			return 113;
		} else if (exp >= 285890 && exp < 293132) {
			return 114;
		} else if (exp >= 293132 && exp < 300495) {
			return 115;
		} else if (exp >= 300495 && exp < 307980) {
			return 116;
		} else if (exp >= 307980 && exp < 315588) {
			return 117;
		} else if (exp >= 315588 && exp < 323320) {
			return 118;
		} else if (exp >= 323320 && exp < 331177) {
			return 119;
		} else if (exp >= 331177 && exp < 339160) {
			return 120;
		} else if (exp >= 339160 && exp < 347270) {
			return 121;
		} else if (exp >= 347270 && exp < 355508) {
			return 122;
		} else if (exp >= 355508 && exp < 363875) {
			return 123;
		} else if (exp >= 363875 && exp < 372372) {
			return 124;
		} else if (exp >= 372372 && exp < 381000) {
			return 125;
		} else if (exp >= 381000 && exp < 389760) {
			return 126;
		} else if (exp >= 389760 && exp < 398653) {
			return 127;
		} else if (exp >= 398653 && exp < 407680) {
			return 128;
		} else if (exp >= 407680 && exp < 416842) {
			return 129;
		} else if (exp >= 416842 && exp < 426140) {
			return 130;
		} else if (exp >= 426140 && exp < 435575) {
			return 131;
		} else if (exp >= 435575 && exp < 445148) {
			return 132;
		} else if (exp >= 445148 && exp < 454860) {
			return 133;
		} else if (exp >= 454860 && exp < 464712) {
			return 134;
		} else if (exp >= 464712 && exp < 474705) {
			return 135;
		} else if (exp >= 474705 && exp < 484840) {
			return 136;
		} else if (exp >= 484840 && exp < 495118) {
			return 137;
		} else if (exp >= 495118 && exp < 505540) {
			return 138;
		} else if (exp >= 505540 && exp < 516107) {
			return 139;
		} else if (exp >= 516107 && exp < 526820) {
			return 140;
		} else if (exp >= 526820 && exp < 537680) {
			return 141;
		} else if (exp >= 537680 && exp < 548688) {
			return 142;
		} else if (exp >= 548688 && exp < 559845) {
			return 143;
		} else if (exp >= 559845 && exp < 571152) {
			return 144;
		} else if (exp >= 571152 && exp < 582610) {
			return 145;
		} else if (exp >= 582610 && exp < 594220) {
			return 146;
		} else if (exp >= 594220 && exp < 605983) {
			return 147;
		} else if (exp >= 605983 && exp < 617900) {
			return 148;
		} else if (exp >= 617900 && exp < 629972) {
			return 149;
		} else if (exp >= 629972 && exp < 642200) {
			return 150;
		} else if (exp >= 642200 && exp < 654585) {
			return 151;
		} else if (exp >= 654585 && exp < 667128) {
			return 152;
		} else if (exp >= 667128 && exp < 679830) {
			return 153;
		} else if (exp >= 679830 && exp < 692692) {
			return 154;
		} else if (exp >= 692692 && exp < 705715) {
			return 155;
		} else if (exp >= 705715 && exp < 718900) {
			return 156;
		} else if (exp >= 718900 && exp < 732248) {
			return 157;
		} else if (exp >= 732248 && exp < 745760) {
			return 158;
		} else if (exp >= 745760 && exp < 759437) {
			return 159;
		} else if (exp >= 759437 && exp < 773280) {
			return 160;
		} else if (exp >= 773280 && exp < 787290) {
			return 161;
		} else if (exp >= 787290 && exp < 801468) {
			return 162;
		} else if (exp >= 801468 && exp < 815815) {
			return 163;
		} else if (exp >= 815815 && exp < 830332) {
			return 164;
		} else if (exp >= 830332 && exp < 845020) {
			return 165;
		} else if (exp >= 845020 && exp < 859880) {
			return 166;
		} else if (exp >= 859880 && exp < 874913) {
			return 167;
		} else if (exp >= 874913 && exp < 890120) {
			return 168;
		} else if (exp >= 890120 && exp < 905502) {
			return 169;
		} else if (exp >= 905502 && exp < 921060) {
			return 170;
		} else if (exp >= 921060 && exp < 936795) {
			return 171;
		} else if (exp >= 936795 && exp < 952708) {
			return 172;
		} else if (exp >= 952708 && exp < 968800) {
			return 173;
		} else if (exp >= 968800 && exp < 985072) {
			return 174;
		} else if (exp >= 985072 && exp < 1001525) {
			// exp = 1,000,000 matches 985072 <= exp < 1001525 and returns 175. The width is 16453,
			// which is 181 (175 + 6) more than level 174's 16272.
			return 175;
		} else if (exp >= 1001525 && exp < 1018160) {
			return 176;
		} else if (exp >= 1018160 && exp < 1034978) {
			return 177;
		} else if (exp >= 1034978 && exp < 1051980) {
			return 178;
		} else if (exp >= 1051980 && exp < 1069167) {
			return 179;
		} else if (exp >= 1069167 && exp < 1086540) {
			return 180;
		} else if (exp >= 1086540 && exp < 1104100) {
			return 181;
		} else if (exp >= 1104100 && exp < 1121848) {
			return 182;
		} else if (exp >= 1121848 && exp < 1139785) {
			return 183;
		} else if (exp >= 1139785 && exp < 1157912) {
			return 184;
		} else if (exp >= 1157912 && exp < 1176230) {
			return 185;
		} else if (exp >= 1176230 && exp < 1194740) {
			return 186;
		} else if (exp >= 1194740 && exp < 1213443) {
			return 187;
		} else if (exp >= 1213443 && exp < 1232340) {
			return 188;
		} else if (exp >= 1232340 && exp < 1251432) {
			return 189;
		} else if (exp >= 1251432 && exp < 1270720) {
			return 190;
		} else if (exp >= 1270720 && exp < 1290205) {
			return 191;
		} else if (exp >= 1290205 && exp < 1309888) {
			return 192;
		} else if (exp >= 1309888 && exp < 1329770) {
			return 193;
		} else if (exp >= 1329770 && exp < 1349852) {
			return 194;
		} else if (exp >= 1349852 && exp < 1370135) {
			return 195;
		} else if (exp >= 1370135 && exp < 1390620) {
			return 196;
		} else if (exp >= 1390620 && exp < 1411308) {
			return 197;
		} else if (exp >= 1411308 && exp < 1432200) {
			return 198;
		} else if (exp >= 1432200 && exp < 1453297) {
			return 199;
		} else if (exp >= 1453297 && exp < 1473498) {
			// Level 200 spans 1453297 to 1473497, 20201 points, which is 20001 + 200.
			return 200;
		} else if (exp >= 1473498 && exp < 1493700) {
			// Level 201 spans 20202 points and ends at 1493700, GetLevelByExp's second threshold.
			return 201;
		} else {
			// Fallback for values outside this slice, which GetLevelByExp never passes.
			return 201;
		}
	}

	/// <summary>
	/// Covers exp below 202300, levels 1 to 100, starting at 0. The widths are 10, 18, 27, 37, 48
	/// and so on, each L + 6 larger than the last: level 2's 18 is 10 + 8. This continues up to
	/// 5653 for level 100. Because the gaps keep widening, the early levels come quickly and later
	/// ones need thousands of points each.
	/// </summary>
	private int GetLevelByExp_202300(int exp) {
		// 0 is the lowest value any range in this helper accepts.
		if (exp >= 0 && exp < 10) {
			// Level 1 covers 0 to 9 inclusive, a width of 10.
			return 1;
		} else if (exp >= 10 && exp < 28) {
			// Level 2 covers 10 to 27, 18 points.
			return 2;
		} else if (exp >= 28 && exp < 55) {
			return 3;
		} else if (exp >= 55 && exp < 92) {
			return 4;
		} else if (exp >= 92 && exp < 140) {
			return 5;
		} else if (exp >= 140 && exp < 200) {
			return 6;
		} else if (exp >= 200 && exp < 273) {
			return 7;
		} else if (exp >= 273 && exp < 360) {
			return 8;
		} else if (exp >= 360 && exp < 462) {
			return 9;
		} else if (exp >= 462 && exp < 580) {
			// Level 10 covers 462 to 579, 118 points, which is 16 (10 + 6) more than level 9's
			// 102.
			return 10;
		} else if (exp >= 580 && exp < 715) {
			return 11;
		} else if (exp >= 715 && exp < 868) {
			return 12;
		} else if (exp >= 868 && exp < 1040) {
			return 13;
		} else if (exp >= 1040 && exp < 1232) {
			return 14;
		} else if (exp >= 1232 && exp < 1445) {
			return 15;
		} else if (exp >= 1445 && exp < 1680) {
			return 16;
		} else if (exp >= 1680 && exp < 1938) {
			return 17;
		} else if (exp >= 1938 && exp < 2220) {
			return 18;
		} else if (exp >= 2220 && exp < 2527) {
			return 19;
		} else if (exp >= 2527 && exp < 2860) {
			return 20;
		} else if (exp >= 2860 && exp < 3220) {
			return 21;
		} else if (exp >= 3220 && exp < 3608) {
			return 22;
		} else if (exp >= 3608 && exp < 4025) {
			return 23;
		} else if (exp >= 4025 && exp < 4472) {
			return 24;
		} else if (exp >= 4472 && exp < 4950) {
			// Level 25 covers 4472 to 4949, 478 points.
			return 25;
		} else if (exp >= 4950 && exp < 5460) {
			// exp = 5000 lands here, in 4950 <= exp < 5460, giving 26. The width is 510, which is
			// 32 (26 + 6) more than level 25's 478.
			return 26;
		} else if (exp >= 5460 && exp < 6003) {
			return 27;
		} else if (exp >= 6003 && exp < 6580) {
			return 28;
		} else if (exp >= 6580 && exp < 7192) {
			return 29;
		} else if (exp >= 7192 && exp < 7840) {
			return 30;
		} else if (exp >= 7840 && exp < 8525) {
			return 31;
		} else if (exp >= 8525 && exp < 9248) {
			return 32;
		} else if (exp >= 9248 && exp < 10010) {
			return 33;
		} else if (exp >= 10010 && exp < 10812) {
			return 34;
		} else if (exp >= 10812 && exp < 11655) {
			return 35;
		} else if (exp >= 11655 && exp < 12540) {
			return 36;
		} else if (exp >= 12540 && exp < 13468) {
			return 37;
		} else if (exp >= 13468 && exp < 14440) {
			return 38;
		} else if (exp >= 14440 && exp < 15457) {
			return 39;
		} else if (exp >= 15457 && exp < 16520) {
			return 40;
		} else if (exp >= 16520 && exp < 17630) {
			return 41;
		} else if (exp >= 17630 && exp < 18788) {
			return 42;
		} else if (exp >= 18788 && exp < 19995) {
			return 43;
		} else if (exp >= 19995 && exp < 21252) {
			return 44;
		} else if (exp >= 21252 && exp < 22560) {
			return 45;
		} else if (exp >= 22560 && exp < 23920) {
			return 46;
		} else if (exp >= 23920 && exp < 25333) {
			return 47;
		} else if (exp >= 25333 && exp < 26800) {
			return 48;
		} else if (exp >= 26800 && exp < 28322) {
			return 49;
		} else if (exp >= 28322 && exp < 29900) {
			return 50;
		} else if (exp >= 29900 && exp < 31535) {
			return 51;
		} else if (exp >= 31535 && exp < 33228) {
			return 52;
		} else if (exp >= 33228 && exp < 34980) {
			return 53;
		} else if (exp >= 34980 && exp < 36792) {
			return 54;
		} else if (exp >= 36792 && exp < 38665) {
			return 55;
		} else if (exp >= 38665 && exp < 40600) {
			return 56;
		} else if (exp >= 40600 && exp < 42598) {
			return 57;
		} else if (exp >= 42598 && exp < 44660) {
			return 58;
		} else if (exp >= 44660 && exp < 46787) {
			return 59;
		} else if (exp >= 46787 && exp < 48980) {
			// Level 60 covers 46787 to 48979, 2193 points, which is 66 more than level 59's 2127.
			return 60;
		} else if (exp >= 48980 && exp < 51240) {
			return 61;
		} else if (exp >= 51240 && exp < 53568) {
			return 62;
		} else if (exp >= 53568 && exp < 55965) {
			return 63;
		} else if (exp >= 55965 && exp < 58432) {
			return 64;
		} else if (exp >= 58432 && exp < 60970) {
			return 65;
		} else if (exp >= 60970 && exp < 63580) {
			return 66;
		} else if (exp >= 63580 && exp < 66263) {
			return 67;
		} else if (exp >= 66263 && exp < 69020) {
			return 68;
		} else if (exp >= 69020 && exp < 71852) {
			return 69;
		} else if (exp >= 71852 && exp < 74760) {
			return 70;
		} else if (exp >= 74760 && exp < 77745) {
			return 71;
		} else if (exp >= 77745 && exp < 80808) {
			return 72;
		} else if (exp >= 80808 && exp < 83950) {
			return 73;
		} else if (exp >= 83950 && exp < 87172) {
			return 74;
		} else if (exp >= 87172 && exp < 90475) {
			return 75;
		} else if (exp >= 90475 && exp < 93860) {
			return 76;
		} else if (exp >= 93860 && exp < 97328) {
			return 77;
		} else if (exp >= 97328 && exp < 100880) {
			return 78;
		} else if (exp >= 100880 && exp < 104517) {
			return 79;
		} else if (exp >= 104517 && exp < 108240) {
			return 80;
		} else if (exp >= 108240 && exp < 112050) {
			return 81;
		} else if (exp >= 112050 && exp < 115948) {
			return 82;
		} else if (exp >= 115948 && exp < 119935) {
			return 83;
		} else if (exp >= 119935 && exp < 124012) {
			return 84;
		} else if (exp >= 124012 && exp < 128180) {
			return 85;
		} else if (exp >= 128180 && exp < 132440) {
			return 86;
		} else if (exp >= 132440 && exp < 136793) {
			return 87;
		} else if (exp >= 136793 && exp < 141240) {
			return 88;
		} else if (exp >= 141240 && exp < 145782) {
			return 89;
		} else if (exp >= 145782 && exp < 150420) {
			return 90;
		} else if (exp >= 150420 && exp < 155155) {
			return 91;
		} else if (exp >= 155155 && exp < 159988) {
			return 92;
		} else if (exp >= 159988 && exp < 164920) {
			return 93;
		} else if (exp >= 164920 && exp < 169952) {
			return 94;
		} else if (exp >= 169952 && exp < 175085) {
			return 95;
		} else if (exp >= 175085 && exp < 180320) {
			return 96;
		} else if (exp >= 180320 && exp < 185658) {
			return 97;
		} else if (exp >= 185658 && exp < 191100) {
			return 98;
		} else if (exp >= 191100 && exp < 196647) {
			return 99;
		} else if (exp >= 196647 && exp < 202300) {
			// Level 100 covers 196647 to 202299, 5653 points. The range ends at 202300,
			// GetLevelByExp's first threshold.
			return 100;
		} else {
			// Fallback for any exp that none of the ranges above accepts. GetLevelByExp sends only
			// values below 202300 here, so for non-negative input this line is not reached.
			return 100;
		}
	}
}
