/// <summary>
/// The tools by implementation slot. The short names are the same tools under the names the
/// shared state and the sounds use.
/// </summary>
public enum ActiveTool {
	kNoTool = 0,
	kToolComb,
	kToolScissors,
	kToolCurler,
	kToolStraightener,
	kToolFrizzer,
	kToolBlowDryer,
	kToolShampoo,
	kToolGrower,
	kToolShaver,
	kToolCamera,
	kToolTowel,
	kToolMakeup,
	kToolShower,
	kToolRazor,
	
	kComb = kToolComb,
	kCut = kToolScissors,
	kCurl = kToolCurler,
	kStraighten = kToolStraightener,
	kFrizz = kToolFrizzer,
	kBlowDry = kToolBlowDryer,
	kShampoo = kToolShampoo,
	kGrow = kToolGrower,
	kShave = kToolShaver,
	kTowel = kToolTowel,
	kColor = kToolMakeup,
	kShower = kToolShower,
	kRazor = kToolRazor
}
