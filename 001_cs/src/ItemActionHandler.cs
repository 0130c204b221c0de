/// <summary>
/// Delegate taking a sender and StyleChangedArgs, the same shape as standard .NET event handlers.
/// </summary>
internal delegate void ItemActionHandler(object sender, StyleChangedArgs e);
