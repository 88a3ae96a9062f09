/*
 * Declares four event handler delegates, each taking a sender and its own argument type.
 */
namespace A;

internal delegate void AKKEventHandler(object sender, AKK e);

internal delegate void CKKEventHandler(object sender, CKK e);

internal delegate void EKKEventHandler(object sender, EKK e);

internal delegate void GKKEventHandler(object sender, GKK e);
