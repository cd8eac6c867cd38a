/*
 * Base for quest conditions; verify reports whether the current game state satisfies the
 * condition.
 */
namespace Framework {
public abstract class Condition {
	public abstract bool verify();
}
}
