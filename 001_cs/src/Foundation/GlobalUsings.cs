global using he = LicenseSource;
global using hb = ProviderLicense;
global using BorderMode = C1.Win.FlexGrid.MarqueeBorderMode;
global using StyleElements = C1.Win.FlexGrid.StyleElementFlags;
