/*
 * Declares callbacks that receive progress values, animation choice, monitor and completion.
 */
namespace BumbleBee {
  public interface ProgressDataAcceptor {
    void SetValues(int region, int address, int perc, string task, int addrWidth);
    void SelectAnimation(int anim);
    void SetMonitor(ProgressMonitor pm);
    void SetEnded();
  }
}
