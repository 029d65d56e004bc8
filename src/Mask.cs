/*
 * Pairs a mask kind code, one of the MASKTYPE constants, with a mask value; the constructor sets
 * both once and they stay in private fields.
 */
using BumbleBee;

namespace BumbleBee {
  public class Mask {
    public const int MASKTYPE_ZERO = 0;
    public const int MASKTYPE_ONE = 1;
    public const int MASKTYPE_USERDEFINED = 2;
    public const int MASKTYPE_DEVICEID = 3;
    public const int MASKTYPE_DEVICEREV = 4;
    public const int MASKTYPE_PROTECT = 5;

    private int masktype;
    private int maskvalue;

    public Mask(int masktype, int maskvalue) {
      this.masktype = masktype;
      this.maskvalue = maskvalue;
    }
  }
}
