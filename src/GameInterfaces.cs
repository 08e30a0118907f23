/*
 * Interfaces over Unity types: a color correction ramp texture, password-keyed string encryption,
 * a render target that binds itself to a material, to globals or as the active destination, and a
 * read-only test result record.
 */
using UnityEngine;

public interface IColorCorrectionRamp
{
  Texture colorCorrectionRamp { get; }
}

public interface IEncryption
{
  string Encrypt(string plainText, string password);
  string Decrypt(string cipherText, string password);
}

internal interface IRenderTextureImpl
{
  void ApplyToMaterial(Material mat, string paramName, string paramNameST);
  void ApplyToGlobal(string paramName, string paramNameST);
  void SetAsDestination();
  RenderBuffer ColorBuffer();
  RenderBuffer DepthBuffer();
  int Width();
  int Height();
}

public interface ITestResult
{
  UnityTest.TestResultState ResultState { get; }
  string Message { get; }
  bool Executed { get; }
  string Name { get; }
  string FullName { get; }
  string Id { get; }
  bool IsSuccess { get; }
  double Duration { get; }
  string StackTrace { get; }
}
