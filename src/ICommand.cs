using System.Collections.Generic;

/// <summary>
/// A scenario command, registered by Tag in CommandController.
/// </summary>
public interface ICommand
{
  string Tag { get; }
  void Command(Dictionary<string, string> command);
}
