using System.Collections.Generic;

/// <summary>
/// A scenario command that can prepare its line before the line runs.
/// </summary>
public interface IPreCommand
{
  void PreCommand(Dictionary<string, string> command);
}
