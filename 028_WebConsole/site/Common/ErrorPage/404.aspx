<%@ Page Language="C#" AutoEventWireup="true" Inherits="Common_ErrorPage_404" %>
<!DOCTYPE html>
<html><head><title>404</title></head><body><h1>404</h1></body></html>
